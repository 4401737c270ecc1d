using System.Xml;
using UnityEngine;
using Xunit;

namespace Tests.Thing
{
    // CASE-4/CASE-5 and the areas of the case XML (SAVE-2, CASE-3): an area's things and anchors, the table template
    // and its clones, the truss lights cloned to the truss anchors, and the camera anchor of each area.
    // WeddingAreaCase drives them in the program; here they are driven the way it calls them.
    public class WeddingAreaTests
    {
        private static ThingObject Group(string name, WeddingArea area, Vector3 localPos)
        {
            // Tests set both ParentThing and the transform parent.
            ThingObject thing = new GameObject(name).AddComponent<ThingObject>();
            thing.InitThing(name, string.Empty, ThingObjectType.Group);
            thing.ParentThing = area;
            // worldPositionStays false, so localPos is measured from the area.
            thing.transform.SetParent(area.transform, false);
            thing.transform.localPosition = localPos;
            return thing;
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            // 1 mm tolerance for float drift through anchor rotations.
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual);
        }

        // a table group of its own (the area a case's tables load into), its template at the given place
        private static WeddingAreaTableGroup Tables(WeddingAreaType type, Vector3 template)
        {
            WeddingAreaTableGroup tables = new GameObject(type.ToString()).AddComponent<WeddingAreaTableGroup>();
            tables.InitTableGroup(type == WeddingAreaType.MainTable ? "maintable" : "guesttable", "桌", type);
            // false sets the template's own anchor; true (as in the tests) adds a clone table's
            // anchor.
            tables.SetAreaAnchorFromPosition(template, 180f, false);
            return tables;
        }

        private static Camera MainCamera()
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            return go.AddComponent<Camera>();
        }

        [Fact]
        public void TableTemplateIsSavedAndItsClonesAreRebuiltAtTheSavedAnchors()
        {
            TestHost.Init();
            GrowThingManager.Instance.EnableGrow = false;
            WeddingAreaTableGroup tables = Tables(WeddingAreaType.GuestTable, new Vector3(2, 0, 3));
            tables.SetAreaAnchorFromPosition(new Vector3(6, 0, 3), 180f, true);
            Group("centerpiece", tables.WorkingArea, new Vector3(0, 0.8f, 0));
            // One clone table, for the single anchor added with true.
            Assert.Equal(2, tables.ChildThings.Count);                     // template first, then the clone table
            Assert.Empty(tables.ChildThings[1].ChildThings);      // cloned when the template changes or loads
            tables.Toggle(true, false);                                   // editing the template alone hides the clones
            Assert.False(tables.ChildThings[1].gameObject.activeSelf);
            tables.Toggle(true, true);
            ThingObject copy = tables.ChildThings[1].ChildThings[0];
            // Both anchors turn 180°, so the offset carries over unchanged: template (2,0,3) with
            // the centerpiece at local (0,0.8,0), clone anchor (6,0,3), copy at (6,0.8,3).
            Near(new Vector3(6, 0.8f, 3), copy.transform.position);
            Assert.Equal(WeddingAreaType.GuestTable, ((WeddingArea)copy.ParentThing).AreaType);

            XmlDocument doc = new XmlDocument();
            XmlElement areaXml = tables.SaveToXml(doc);
            Assert.Equal("guesttable", areaXml.Name);
            Assert.Equal(1, areaXml.ChildNodes.Count);                    // the clones are not saved
            Assert.Equal("Group", areaXml.FirstChild.Name);
            XmlElement anchorXml = tables.SaveAnchorToXml(doc);
            // The template's anchor and the clone's.
            Assert.Equal(2, anchorXml.ChildNodes.Count);

            // Opened again in its own hall: the saved table anchors come back, with a copy of the template on each.
            WeddingAreaTableGroup loaded = Tables(WeddingAreaType.GuestTable, new Vector3(-9, 0, 0));
            Group("centerpiece", loaded.WorkingArea, new Vector3(0, 0.8f, 0));
            // Not in hall-match mode, so the saved anchors replace this hall's (-9,0,0).
            loaded.LoadAnchorFromXml(anchorXml, false, false);
            Near(new Vector3(2, 0, 3), loaded.WorkingArea.transform.position);
            Near(new Vector3(6, 0.8f, 3), loaded.ChildThings[1].ChildThings[0].transform.position);
            // In hall-match mode the current hall's anchors stay.
            WeddingAreaTableGroup matched = Tables(WeddingAreaType.GuestTable, new Vector3(-9, 0, 0));
            matched.LoadAnchorFromXml(anchorXml, false, true);
            Near(new Vector3(-9, 0, 0), matched.WorkingArea.transform.position);
            // No clone tables are added from the saved anchors.
            Assert.Single(matched.ChildThings);
        }

        [Fact]
        public void TableClonesClearAndTheFirstCloneStandsInForAMissingTemplate()
        {
            TestHost.Init();
            WeddingAreaTableGroup tables = new GameObject("maintable").AddComponent<WeddingAreaTableGroup>();
            tables.InitTableGroup("maintable", "主桌", WeddingAreaType.MainTable);
            GameObject makeScene = new GameObject("MakeScene");
            GameObject node = new GameObject("maintable1");
            node.transform.SetParent(makeScene.transform);
            node.transform.position = new Vector3(4, 0, -2);
            // The first anchor comes from the hall node; the second is added by position.
            tables.SetAreaAnchorFromNode(node.transform, true);
            tables.SetAreaAnchorFromPosition(new Vector3(8, 0, -2), 90f, true);
            tables.ResetAnchorForMovePath(false);                         // no maintableAnchor node in the hall
            // With no maintableAnchor node, the anchor stays at the node's position.
            Near(new Vector3(4, 0, -2), tables.WorkingArea.areaAnchor.position);
            Assert.Equal(2, tables.ChildThings.Count);

            Group("chairs", tables.WorkingArea, Vector3.zero);
            tables.Toggle(true, true);
            tables.ClearThings(false);                                   // another case in the same hall: tables stay, empty
            // Unity's Object.Destroy takes effect at the end of the frame, so the counts are read
            // one frame later.
            EngineHost.RunFrames(1);
            Assert.Equal(2, tables.ChildThings.Count);
            // The tables stay, but their things are gone.
            Assert.Empty(tables.ThingList);
            Assert.Empty(tables.ChildThings[1].ChildThings);
            Group("chairs", tables.WorkingArea, Vector3.zero);           // loaded without saved anchors: cloned when shown
            tables.Toggle(true, true);
            Assert.Single(tables.ChildThings[1].ChildThings);
            tables.ClearThings();                                        // new case: the clone tables go too
            Assert.Single(tables.ChildThings);
        }

        [Fact]
        public void TrussLightsAreClonedToEachTrussAnchor()
        {
            TestHost.Init();
            WeddingAreaTrussGroup truss = new GameObject("trusslight").AddComponent<WeddingAreaTrussGroup>();
            truss.InitArea("trusslight", "桁架灯", WeddingAreaType.TrussLight);
            // 90°, scale (0.5,1,1).
            truss.SetAreaAnchorFromPosition(new Vector3(1, 0, 5), 90f, new Vector3(0.5f, 1, 1));
            GameObject light = new GameObject("3518");
            light.transform.localScale = new Vector3(2, 2, 2);
            truss.AddTrussLight(light);
            truss.SetAreaAnchorFromPosition(new Vector3(-1, 0, 5), 0f, Vector3.one);
            // One clone per anchor; the light itself is not parented to the truss.
            Assert.Equal(2, truss.transform.childCount);
            Transform first = truss.transform.GetChild(0);
            Near(new Vector3(1, 0, 5), first.position);
            Assert.Equal(90f, first.eulerAngles.y, 2);
            // The anchor's scale times the light's, per axis: (0.5·2, 1·2, 1·2).
            Near(new Vector3(1, 2, 2), first.localScale);

            truss.ClearCloneThings(true);                                // a layout hall: only the clones show
            // Clones are destroyed at the end of the frame.
            EngineHost.RunFrames(1);
            Assert.False(light.activeSelf);
            Assert.Equal(0, truss.transform.childCount);
            truss.SetAreaAnchorFromPosition(new Vector3(0, 0, 9), 0f, Vector3.one);
            // An anchor added after the clear still gets a visible clone.
            Assert.True(truss.transform.GetChild(0).gameObject.activeSelf);
            truss.ClearCloneThings(false);                               // a 3D hall shows the light itself
            Assert.True(light.activeSelf);
        }

        [Fact]
        public void AreaAnchorPlacesTheAreaAndTheCameraAnchor()
        {
            TestHost.Init();
            Camera cam = MainCamera();
            WeddingArea hall = new GameObject("hall").AddComponent<WeddingArea>();
            hall.InitArea("hall", "宴会厅", WeddingAreaType.Hall);
            WeddingArea stage = new GameObject("stagearea").AddComponent<WeddingArea>();
            stage.InitArea("stagearea", "主舞台", WeddingAreaType.Stage);
            Assert.Equal(ThingObjectType.Area, stage.ObjectType);
            stage.areaAnchor.position = new Vector3(0, 0, 10);
            // areaAnchor.rotation holds Euler angles as a Vector3.
            stage.areaAnchor.rotation = new Vector3(0, 180, 0);
            stage.ApplyAnchor();
            Near(new Vector3(0, 0, 10), stage.transform.position);
            // Worked: stage at (0,0,10) facing 180°; the camera anchor is 6 m along its facing and
            // 1.6 m up, at (0,1.6,4).
            Near(new Vector3(0, 1.6f, 4), stage.cameraAnchor.position);   // 6 m in front, looking at the stage
            // Mathf.Repeat, so 0, -0 and 360 all pass.
            Assert.Equal(0f, Mathf.Repeat(stage.cameraAnchor.rotation.y, 360f), 3);
            hall.areaAnchor.FromAnchor(stage.areaAnchor);
            hall.ApplyAnchor();
            Near(new Vector3(0, 1.6f, 10), hall.cameraAnchor.position);   // the hall anchor is the viewpoint

            stage.RestoreCameraAnchor();
            Near(new Vector3(0, 1.6f, 4), cam.transform.position);
            cam.transform.position = new Vector3(3, 2, 1);
            stage.SwitchCameraMode(true);
            Assert.True(cam.orthographic);
            // 30 m straight above the area's position.
            Near(new Vector3(0, 30, 10), cam.transform.position);
            stage.SwitchCameraMode(false);
            Near(new Vector3(3, 2, 1), cam.transform.position);         // the view kept before the top view

            ThingObject arch = Group("arch", stage, Vector3.zero);
            stage.RemoveThing(arch);
            Assert.Empty(stage.ThingList);
            // Removing a thing marks the area as edited.
            Assert.True(stage.HasEdited);
            stage.IsAreaExist = false;                                    // not in the 2D plan: never shown
            stage.Toggle(true);
            Assert.False(stage.gameObject.activeSelf);

            WeddingAreaThing things = new GameObject("WaThing").AddComponent<WeddingAreaThing>();
            things.InitArea("WaThing", "素材", WeddingAreaType.Thing);
            GameObject makeScene = new GameObject("MakeScene");
            GameObject hallAnchor = new GameObject("hallAnchor");
            hallAnchor.transform.SetParent(makeScene.transform);
            hallAnchor.transform.position = new Vector3(5, 0, 5);
            hallAnchor.transform.rotation = Quaternion.Euler(0, 90, 0);
            things.SetAreaAnchorFromNode(makeScene.transform);
            Near(new Vector3(5, 0, 5), things.transform.position);
            // The position follows hallAnchor, but its 90° turn is not taken.
            Assert.Equal(0f, things.transform.eulerAngles.y, 3);
        }
    }
}
