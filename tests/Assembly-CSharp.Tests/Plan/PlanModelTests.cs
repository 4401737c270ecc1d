/*
 * Checks the hall-plan model by drawing walls in millimetres through StartLine and then reading
 * back the rooms that form, with their areas, boxes and point lookups. The tests also cover moving
 * walls, placing things, preparing the 3D hall, an XML round trip and undo/redo. The constructor
 * clears the plan and its undo history for each test. Listen hooks four handlers under the key
 * "test", Dispose unhooks them under the same key, and the handlers log events as text that Count
 * tallies.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using FenvoVan;
using UnityEngine;
using Xunit;

namespace Tests.Plan
{
	// The hall-plan model is a singleton: every test starts from an empty plan, and the tests run one at a time.
	[Collection("CloseRegionManager")]
	public class PlanModelTests : IDisposable
	{
		/// <summary>
		/// The field only reads the shared instance; the clearing in the constructor is what makes
		/// each test start empty.
		/// </summary>
		private readonly CloseRegionManager m_Plan = CloseRegionManager.Instance;
		/// <summary>
		/// Entries look like "line Add", built from the element kind and the event type, so Count
		/// can match the exact text.
		/// </summary>
		private readonly List<string> m_Events = new List<string>();

		/// <summary>
		/// xUnit builds a new instance for every test, so this runs before each one;
		/// UndoAndRedoRestoreThePlan relies on its first Undo finding no history.
		/// </summary>
		public PlanModelTests()
		{
			m_Plan.ClearAll();
			CRUndoManager.Instance.Reset();
		}

		/// <summary>
		/// Runs after each test, whether or not Listen was called, and uses the same "test" key
		/// that Listen registers with.
		/// </summary>
		public void Dispose()
		{
			m_Plan.UnregisterPointEvent(OnPoint, "test");
			m_Plan.UnregisterLineEvent(OnLine, "test");
			m_Plan.UnregisterRegionEvent(OnRegion, "test");
			m_Plan.UnregisterThingEvent(OnThing, "test");
		}

		// A 10 m x 6 m room drawn anticlockwise, in mm.
		private void DrawRoom()
		{
			// Each line starts where the previous one ended and the fourth returns to (0, 0),
			// which closes one room of 10000 x 6000 = 6e7 mm².
			m_Plan.StartLine(0, 0, 10000, 0);
			m_Plan.StartLine(10000, 0, 10000, 6000);
			m_Plan.StartLine(10000, 6000, 0, 6000);
			m_Plan.StartLine(0, 6000, 0, 0);
		}

		private void OnPoint(CRPoint p, CREventType t) { m_Events.Add("point " + t); }
		private void OnLine(CRLine l, CREventType t) { m_Events.Add("line " + t); }
		private void OnRegion(CRRegion r, CREventType t) { m_Events.Add("region " + t); }
		private void OnThing(CRThing r, CREventType t) { m_Events.Add("thing " + t); }

		/// <summary>
		/// Only tests that count events call this; the XML test calls it after ClearAll, so the
		/// drawing made before saving is not counted.
		/// </summary>
		private void Listen()
		{
			m_Plan.RegisterPointEvent(OnPoint, "test");
			m_Plan.RegisterLineEvent(OnLine, "test");
			m_Plan.RegisterRegionEvent(OnRegion, "test");
			m_Plan.RegisterThingEvent(OnThing, "test");
		}

		private int Count(string e)
		{
			// Counts exact matches, so "point Add" does not also count other point event types.
			return m_Events.FindAll(x => x == e).Count;
		}

		[Fact]
		public void DrawnLinesCloseIntoARoomWithItsAreaBoxAndInside()
		{
			Listen();
			// Three sides of a 10 m by 6 m rectangle offset to (2000, 1000); the fourth side comes
			// after the rejected lines.
			m_Plan.StartLine(2000, 1000, 12000, 1000);
			m_Plan.StartLine(12000, 1000, 12000, 7000);
			Assert.NotNull(m_Plan.StartLine(12000, 7000, 2000, 7000));
			Assert.Empty(m_Plan.regionList);                        // open lines make no room

			// A rejected line comes back as null, and the event counts below show that these two
			// add no points or lines.
			Assert.Null(m_Plan.StartLine(7000, 0, 7000, 2000));       // crosses a wall
			Assert.Null(m_Plan.StartLine(4000, 1000, 8000, 1000));    // lies on a wall
			Assert.NotNull(m_Plan.StartLine(2000, 7000, 2000, 1000));

			// Area 10000 x 6000 = 6e7; the box's y is 7000, the room's largest y, and (13000,
			// 1500) lies right of the wall at x = 12000.
			CRRegion room = Assert.Single(m_Plan.regionList);
			Assert.Equal(4, room.withPoints.Count);
			Assert.Equal(6e7f, room.area, 0);
			Assert.Equal(new Rect(2000, 7000, 10000, 6000), room.GetMaxBox());   // left, top, width, height
			Assert.Same(room, m_Plan.GetRegionIncludePoint(new Vector2(11000, 1500)));
			Assert.Null(m_Plan.GetRegionIncludePoint(new Vector2(13000, 1500)));
			Assert.Equal(4, Count("point Add"));
			Assert.Equal(4, Count("line Add"));
			Assert.Equal(1, Count("region Add"));
		}

		[Fact]
		public void AWallSplitsTheRoomAndRemovingItMergesItBack()
		{
			DrawRoom();
			// The wall divides the room into 4000 x 6000 = 2.4e7 on the left and 6000 x 6000 =
			// 3.6e7 on the right; its ends split the top and bottom walls in two.
			CRLine wall = m_Plan.StartLine(4000, 0, 4000, 6000);

			Assert.Equal(2, m_Plan.regionList.Count);
			CRRegion left = m_Plan.GetRegionIncludePoint(new Vector2(1000, 3000));
			CRRegion right = m_Plan.GetRegionIncludePoint(new Vector2(9000, 3000));
			Assert.NotSame(left, right);
			Assert.Equal(2.4e7f, left.area, 0);
			Assert.Equal(3.6e7f, right.area, 0);
			Assert.NotSame(m_Plan.GetLineIncludePoint(new Vector2(1000, 0)), m_Plan.GetLineIncludePoint(new Vector2(9000, 0)));

			// wall.p1 is (4000, 0); while the wall stands, three lines meet there.
			Assert.False(m_Plan.RemovePoint(wall.p1, true));   // a T joint stays
			Assert.True(m_Plan.RemoveLine(wall, true));
			CRRegion room = Assert.Single(m_Plan.regionList);
			Assert.Equal(6e7f, room.area, 0);

			CRPoint corner = room.withPoints.Find(p => p.x == 0 && p.y == 0);
			Assert.False(m_Plan.RemovePoint(corner, true));    // a corner stays
			// With the wall gone each end joins just two collinear lines, so deleting it merges
			// them; two such deletions take the room from 6 points back to 4.
			Assert.True(m_Plan.RemovePoint(wall.p1, true));    // the joints left on the outer walls go
			Assert.True(m_Plan.RemovePoint(wall.p2, true));
			Assert.Equal(4, room.withPoints.Count);
			Assert.Same(m_Plan.GetLineIncludePoint(new Vector2(1000, 0)), m_Plan.GetLineIncludePoint(new Vector2(9000, 0)));
		}

		[Fact]
		public void ARoomDrawnAgainstAnotherSharesItsWall()
		{
			DrawRoom();
			// The new room leans on the old right wall between y 2000 and 5000: 4000 x 3000 =
			// 1.2e7, while the old room keeps 6e7.
			m_Plan.StartLine(10000, 2000, 14000, 2000);
			m_Plan.StartLine(14000, 2000, 14000, 5000);
			m_Plan.StartLine(14000, 5000, 10000, 5000);

			Assert.Equal(2, m_Plan.regionList.Count);
			CRRegion added = m_Plan.GetRegionIncludePoint(new Vector2(12000, 3000));
			Assert.Equal(1.2e7f, added.area, 0);
			Assert.Equal(6e7f, m_Plan.GetRegionIncludePoint(new Vector2(9000, 3000)).area, 0);
			Assert.Equal(4, added.withPoints.Count);
		}

		[Fact]
		public void AnLShapedWallSplitsTheRoomAlongItsCorner()
		{
			DrawRoom();
			m_Plan.StartLine(4000, 0, 4000, 3000);
			Assert.Single(m_Plan.regionList);                      // a wall ending in the room does not split it
			// The lower right part is 6000 x 3000 = 1.8e7 and the rest is 6e7 - 1.8e7 = 4.2e7, one
			// room reaching round the corner.
			m_Plan.StartLine(4000, 3000, 10000, 3000);

			Assert.Equal(2, m_Plan.regionList.Count);
			Assert.Equal(1.8e7f, m_Plan.GetRegionIncludePoint(new Vector2(9000, 1000)).area, 0);
			Assert.Equal(4.2e7f, m_Plan.GetRegionIncludePoint(new Vector2(1000, 5000)).area, 0);
			Assert.Same(m_Plan.GetRegionIncludePoint(new Vector2(1000, 5000)), m_Plan.GetRegionIncludePoint(new Vector2(9000, 5000)));
		}

		[Fact]
		public void MovingAWallResizesBothRoomsAndCarriesItsDoor()
		{
			DrawRoom();
			CRLine wall = m_Plan.StartLine(4000, 0, 4000, 6000);
			CRThing door = m_Plan.AddThingAnchor(CRThingType.SingleDoor, 4000, 3000, 90, Vector2.one, 1500, false, true);

			// The two 500 steps add up, so the wall goes from x = 4000 to 5000 and both rooms
			// become 5000 x 6000 = 3e7.
			m_Plan.StartMoveLine(wall);
			m_Plan.MovingLine(500);
			m_Plan.MovingLine(500);
			m_Plan.EndMoveLine(true);

			Assert.Equal(5000, wall.p1.x);
			Assert.Equal(new Vector2(5000, 3000), door.position);
			Assert.Equal(3e7f, m_Plan.GetRegionIncludePoint(new Vector2(1000, 3000)).area, 0);
			Assert.Equal(3e7f, m_Plan.GetRegionIncludePoint(new Vector2(9000, 3000)).area, 0);

			// After the move, the bottom wall's left part runs from x 0 to 5000; the assertion
			// shows a move request on it leaves y at 0.
			CRLine halfWall = m_Plan.GetLineIncludePoint(new Vector2(1000, 0));
			m_Plan.StartMoveLine(halfWall);                        // half of a straight wall cannot move alone
			m_Plan.MovingLine(500);
			m_Plan.EndMoveLine(true);
			Assert.Equal(0, halfWall.p1.y);
		}

		[Fact]
		public void AnchorsAndTablesArePlacedFoundAndDeleted()
		{
			// Of the three tables, tableList ends up with two and tableMaxList with one;
			// ClearAllTables(true, false) then empties tableList and leaves tableMaxList as it
			// was.
			CRThing stage = m_Plan.AddThingAnchor(CRThingType.Stage, 5000, 5000, 180, Vector2.one, 8000, false, true);
			CRThing main = m_Plan.AddTableAnchor(5000, 3000, true, true, 1, false, true);
			m_Plan.AddTableAnchor(3000, 3000, false, true, 2, false, true);
			m_Plan.AddTableAnchor(3000, 3000, false, false, 2, false, true);

			Assert.Same(stage, m_Plan.GetThingAnchor(CRThingType.Stage, true));
			Assert.Same(main, m_Plan.GetThingAnchor(CRThingType.MainTable, true));
			Assert.Null(m_Plan.GetThingAnchor(CRThingType.MainTable, false));
			Assert.Equal(CRThingRule.TableSize.x, main.size);
			Assert.Equal(2, m_Plan.tableList.Count);
			Assert.Single(m_Plan.tableMaxList);
			Assert.Equal(CRThingRule.GetThingRuleSize(CRThingType.Stage).y, stage.width);

			m_Plan.DeleteThing(stage);
			m_Plan.ClearAllTables(true, false);
			Assert.Null(m_Plan.GetThingAnchor(CRThingType.Stage, true));
			Assert.Empty(m_Plan.tableList);
			Assert.Single(m_Plan.tableMaxList);
		}

		[Fact]
		public void The3DHallGetsDoorGapsWallStylesAndFloorRectangles()
		{
			DrawRoom();
			CRLine wall = m_Plan.StartLine(4000, 0, 4000, 6000);
			wall.wallType = 2;
			wall.decoStyle = "wood";
			wall.decoStyle2 = "stone";
			CRThing inner = m_Plan.AddThingAnchor(CRThingType.DoubleDoor, 4000, 3000, 0, Vector2.one, 3000, false, false);
			CRThing outer = m_Plan.AddThingAnchor(CRThingType.SingleDoor, 0, 3000, 0, Vector2.one, 1500, false, false);

			// The assertions show the double door on the inner wall gets tempNum 2 and the single
			// door on the outer wall gets 1.
			m_Plan.PrepareFor3DHall();
			Assert.Equal(2, inner.tempNum);
			Assert.Equal(1, outer.tempNum);

			int visable;
			// Asked from p1 to p2 the wall gives decoStyle; asked from p2 to p1 it gives
			// decoStyle2.
			Assert.Equal("wood", m_Plan.GetWallDecoStyle(wall.p1, wall.p2, out visable));
			Assert.Equal(2, visable);
			Assert.Equal("stone", m_Plan.GetWallDecoStyle(wall.p2, wall.p1, out visable));
			Assert.Contains("stone", m_Plan.houseStyleList);

			// an L-shaped room: the 6 m by 6 m left part plus the 4 m by 3 m upper right part
			m_Plan.ClearAll();
			m_Plan.StartLine(0, 0, 6000, 0);
			m_Plan.StartLine(6000, 0, 6000, 3000);
			m_Plan.StartLine(6000, 3000, 10000, 3000);
			m_Plan.StartLine(10000, 3000, 10000, 6000);
			m_Plan.StartLine(10000, 6000, 0, 6000);
			m_Plan.StartLine(0, 6000, 0, 0);
			// The split cuts at y = 3000: 6000 x 3000 = 1.8e7 plus 10000 x 3000 = 3e7, which
			// equals the 3.6e7 + 1.2e7 of the described parts.
			List<Rect> rects = m_Plan.SplitRegionToRectangles(m_Plan.regionList[0]);
			Assert.Equal(new[] { Rect.MinMaxRect(0, 0, 6000, 3000), Rect.MinMaxRect(0, 3000, 10000, 6000) }, rects);
		}

		[Fact]
		public void ThePlanSavedToXmlLoadsIntoAnEmptyModelTheSame()
		{
			DrawRoom();
			CRLine wall = m_Plan.StartLine(4000, 0, 4000, 6000);
			wall.wallType = 1;
			wall.decoStyle = "wood";
			CRRegion left = m_Plan.GetRegionIncludePoint(new Vector2(1000, 3000));
			left.hallClass = 1;
			left.hallHeight = 6000;
			left.floorStyle = "marble";
			CRThing stage = m_Plan.AddThingAnchor(CRThingType.Stage, 2000, 5000, 180, new Vector2(-1, 1), 6000, false, true);
			stage.decoStyle = "red";
			m_Plan.AddTableAnchor(2000, 2000, true, true, 1, false, true);
			m_Plan.AddTableAnchor(3000, 2000, false, false, 7, false, true);
			m_Plan.paintingImageSize = new Vector2(800, 600);

			// SaveToXml writes between a Version and a WeddingAreas element, and the text is
			// parsed again so loading reads new nodes.
			XmlDocument xmlDoc = new XmlDocument();
			XmlElement hall = xmlDoc.CreateElement("WeddingHall");
			hall.AppendChild(xmlDoc.CreateElement("Version"));
			m_Plan.SaveToXml(xmlDoc, hall);
			hall.AppendChild(xmlDoc.CreateElement("WeddingAreas"));
			xmlDoc.AppendChild(hall);
			XmlDocument loaded = new XmlDocument();
			loaded.LoadXml(xmlDoc.OuterXml);

			m_Plan.ClearAll();
			// Zeroing the image size first shows that the 800 x 600 checked below comes from the
			// XML.
			m_Plan.paintingImageSize = Vector2.zero;
			Listen();
			// All children of WeddingHall are passed, including the Version and WeddingAreas
			// elements added around the saved plan.
			m_Plan.LoadFromXml(loaded.SelectSingleNode("WeddingHall").ChildNodes, true);

			Assert.Equal(2, m_Plan.regionList.Count);
			CRRegion hallRegion = m_Plan.GetRegionWithType(true);
			Assert.Equal(2.4e7f, hallRegion.area, 0);
			Assert.Equal(6000, hallRegion.hallHeight);
			Assert.Equal("marble", hallRegion.floorStyle);
			Assert.Same(hallRegion, m_Plan.GetRegionIncludePoint(new Vector2(1000, 3000)));
			CRLine loadedWall = m_Plan.GetLineIncludePoint(new Vector2(4000, 3000));
			Assert.Equal(1, loadedWall.wallType);
			Assert.Equal("wood", loadedWall.decoStyle);
			CRThing loadedStage = m_Plan.GetThingAnchor(CRThingType.Stage, true);
			Assert.Equal(new Vector2(2000, 5000), loadedStage.position);
			Assert.Equal(180, loadedStage.rotateAngle);
			Assert.Equal(new Vector2(-1, 1), loadedStage.scale);
			Assert.Equal(6000, loadedStage.size);
			Assert.Equal("red", loadedStage.decoStyle);
			Assert.Equal(1, m_Plan.GetThingAnchor(CRThingType.MainTable, true).number);
			Assert.Equal(7, m_Plan.GetThingAnchor(CRThingType.GuestTable, false).number);
			Assert.Equal(new Vector2(800, 600), m_Plan.paintingImageSize);
			Assert.False(m_Plan.isEdited);
			// 6 points are the 4 corners plus the 2 wall ends; 7 lines are the top and bottom
			// walls split in two, the two side walls and the inner wall.
			Assert.Equal(6, Count("point Add"));
			Assert.Equal(7, Count("line Add"));
			Assert.Equal(2, Count("region Add"));
			Assert.Equal(1, Count("thing Add"));
		}

		[Fact]
		public void UndoAndRedoRestoreThePlan()
		{
			// The history is empty here, so Undo reports false.
			Assert.False(CRUndoManager.Instance.Undo());
			DrawRoom();
			CRLine wall = m_Plan.StartLine(4000, 0, 4000, 6000);
			m_Plan.GetLineIncludePoint(new Vector2(0, 3000)).wallType = 1;

			// This Undo takes the inner wall away, while the wallType set straight on the left
			// wall's field stays 1.
			Assert.True(CRUndoManager.Instance.Undo());
			CRRegion room = Assert.Single(m_Plan.regionList);
			Assert.Equal(6e7f, room.area, 0);
			Assert.Equal(4, room.withPoints.Count);
			Assert.Equal(1, m_Plan.GetLineIncludePoint(new Vector2(0, 3000)).wallType);

			// After the second Undo no room is left; the two Redo calls bring back both rooms, and
			// a third Redo has nothing to restore.
			Assert.True(CRUndoManager.Instance.Undo());
			Assert.Empty(m_Plan.regionList);
			Assert.True(CRUndoManager.Instance.Redo());
			Assert.True(CRUndoManager.Instance.Redo());
			Assert.Equal(2, m_Plan.regionList.Count);
			Assert.False(CRUndoManager.Instance.Redo());

			// This steps back to one room; adding the stage afterwards leaves nothing to redo, so
			// the single room remains.
			CRUndoManager.Instance.Undo();
			m_Plan.AddThingAnchor(CRThingType.Stage, 5000, 5000, 0, Vector2.one, 8000, false, true);
			Assert.False(CRUndoManager.Instance.Redo());          // a new change drops what was undone
			Assert.Single(m_Plan.regionList);
		}
	}
}
