/*
 * Builds a 3D hall from the regions and things held by CloseRegionManager: walls cut around doors,
 * doors, pillars, ceiling boards, floor tiles and point lights, under five sub-roots of one hall
 * node. MakeHall3D clears the last build, then runs the wall pass, which also places pillars and
 * doors. It then builds ceilings, floors and lights, and shifts the hall to centre its renderer
 * bounds in x and z, keeping those bounds in bounds_3D. Prefabs are looked up by style name
 * through UtilityStruct and fall back to the default style. The wall pass decrements door tempNum
 * values that the door pass reads, and Start must run before any clear or build.
 */
using System;
using System.Collections.Generic;
using FenvoVan;
using UnityEngine;

/// <summary>
/// The hall hierarchy hangs under this component's own transform; Start zeroes that transform so
/// plan coordinates scaled by 0.001 map straight to world space until MakeHall3D moves the hall
/// root.
/// </summary>
public class Hall3D : MonoBehaviour {
	/// <summary>
	/// Ordered pair of points produced by CompareEnlarge: min is the point that sorts first by x,
	/// with z breaking the tie when the two x values are within 0.1 of each other.
	/// </summary>
	private struct MinMaxValue{
		public Vector3 min;
		public Vector3 max;
	}
	/// <summary>
	/// Parent of every generated hall piece. It is created once in Start; its children are
	/// destroyed and recreated on each ClearHall3D, and MakeHall3D offsets it to centre the hall.
	/// </summary>
	private Transform hall3DRoot;   // 3DЗПМфИљНкЕу
	/// <summary>
	/// The five sub-roots are replaced by InitNode on every clear, so references held from before a
	/// ClearHall3D point at destroyed objects. This one receives wall templates, end fills, corner
	/// fills and the pillars laid inside walls.
	/// </summary>
	private Transform wall3DRoot;   // 3DЧНФаыЃЌХХГ§УХЕФИљНкЕу
	private Transform door3DRoot;   // 3DУХаыЃЌДАЛЈИољЕФИљНкЕу
	/// <summary>
	/// Receives the freestanding pillars built from Pillar things; pillars that are part of a wall
	/// template run go under the wall root instead.
	/// </summary>
	private Transform pillar3DRoot; // 3DжљзгЕФИљНкЕу
	/// <summary>
	/// Receives the ceiling boards and floor tiles of every rectangle of every region.
	/// </summary>
	private Transform skyFloor3DRoot;   // 3DЬьЛЈАх/ЕиАхИљНкЕу
	/// <summary>
	/// Receives the point lights. The duplicate pass in MaxAreaCalculationTitlePos scans every
	/// child here, so lights from earlier rectangles and regions of the same build take part in it.
	/// </summary>
	private Transform lightRoot;   //зЖУцЕивдМАЖЅУцЪфГіЕФЕуЙтдДИљНкЕу
	/// <summary>
	/// Holds the Outside-style prefab. It sits at scene top level rather than under hall3DRoot, so
	/// the recentring in MakeHall3D does not move it.
	/// </summary>
	private Transform outViewRoot;
	/// <summary>
	/// Static and shared by every instance. After a build it holds the hall's renderer bounds as
	/// measured before the recentring shift; OnDestroy resets it to a unit box at the origin.
	/// </summary>
	public static Bounds bounds_3D = new Bounds(new Vector3(0, 0, 0), new Vector3(1, 1, 1));

	//ЧН
	private const float UnitDoorH = 3;//УХЕФИпЖШ 3D ЃЌУХЕФИпЖШЙЬЖЈ
	/// <summary>
	/// UnitDoorH above is the fixed leaf height given to every door. This inset is taken off each
	/// side of a ceiling rectangle and is also passed to CreateSkyTemplate; floors are not inset.
	/// </summary>
	private const float WallThickness = 0.3f;//ЧНЕФЧНЖЯЙЬЖЈ
	/// <summary>
	/// Offset given to hall3DRoot by the last MakeHall3D: the negated x and z of the hall's bounds
	/// centre, with y left at 0. It stays zero until a build has run.
	/// </summary>
	public Vector3 hallRootPosition {
		get {
			return rootPosition;
		}
	}

	// ConerПся УПИіЧНЕФПэЖШЃЌГЄЖШ
	private Quaternion rotate90  = Quaternion.AngleAxis(90f,Vector3.up);
	/// <summary>
	/// Yaw rotations about world up. Wall, fill and door pieces are laid along their own -right
	/// axis, and these angles turn that axis onto the segment: dir 0 uses 180 (+x), dir 1 identity
	/// (-x), dir 2 uses 90 (+z) and dir 3 uses 270 (-z).
	/// </summary>
	private Quaternion rotate180 = Quaternion.AngleAxis(180f,Vector3.up);
	private Quaternion rotate270 = Quaternion.AngleAxis(270f,Vector3.up);

	/// <summary>
	/// One list per processed ceiling/floor rectangle, keyed by saveIndex in processing order
	/// across all regions of a build. CreateHotalSkyAndFloor clears the dictionary and resets
	/// saveIndex before each build.
	/// </summary>
	private Dictionary<int,List<Rect>> dicSaveRect = new Dictionary<int,List<Rect>>();
	int saveIndex = 0;
	private Vector3 rootPosition = Vector3.zero;
	/// <summary>
	/// Creates the hall root under this object and the outView root at scene top level. It must run
	/// before ClearHall3D or MakeHall3D, which both use hall3DRoot.
	/// </summary>
	private void Start()
	{
		hall3DRoot = new GameObject("hall").transform;//3DЩЋЗПМф
		hall3DRoot.SetParent(transform);
		hall3DRoot.position = Vector3.zero;
		// With this object and the hall root both at the origin, the bounds measured in MakeHall3D
		// are in the same frame as the plan coordinates, which the recentring formula depends on.
		transform.position = Vector3.zero;

		outViewRoot = new GameObject("outView").transform;
		outViewRoot.position = Vector3.zero;
	}

	/// <summary>
	/// Creates the wall, door, pillar, skyFloor and light sub-roots at the origin under hall3DRoot.
	/// ClearHall3D calls it after detaching the old children, so each build starts with fresh,
	/// empty roots; with false it does nothing.
	/// </summary>
	void InitNode(bool isCreate = true)
	{
		if (isCreate)
		{
			wall3DRoot = new GameObject("wall").transform;//3DЧН
			wall3DRoot.SetParent(hall3DRoot);
			wall3DRoot.position = Vector3.zero;
			
			door3DRoot = new GameObject("door").transform;//3DУХ
			door3DRoot.SetParent(hall3DRoot);
			door3DRoot.position = Vector3.zero;
			
			pillar3DRoot = new GameObject("pillar").transform;//3DжљзГ
			pillar3DRoot.SetParent(hall3DRoot);
			pillar3DRoot.position = Vector3.zero;
			
			skyFloor3DRoot = new GameObject("skyFloor").transform;//3DЬьЛЈАхЕиАх
			skyFloor3DRoot.SetParent(hall3DRoot);
			skyFloor3DRoot.position = Vector3.zero;

			lightRoot = new GameObject("light").transform;//зЖУцЕивдМАЖЅУцЪфГіЕивд
			lightRoot.SetParent(hall3DRoot);
			lightRoot.position = Vector3.zero;
		}

	}

	void Update () {
	}

	void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();

		// Resetting the static bounds means readers of bounds_3D no longer see the extent of the
		// hall being destroyed.
		bounds_3D = new Bounds(new Vector3(0, 0, 0), new Vector3(1, 1, 1));
		ClearHall3D();
	}

	/// <summary>
	/// Removes every generated piece and the outside view, then recreates empty sub-roots.
	/// MakeHall3D calls it first, so repeated builds never stack geometry.
	/// </summary>
	public void ClearHall3D()
	{
		hall3DRoot.position = Vector3.zero;
		// Iterating backwards keeps the indices valid while each child is detached. Detaching
		// matters because Destroy only takes effect at frame end; without it the old roots would
		// still be counted as children this frame.
		for (int i = hall3DRoot.childCount - 1; i >= 0; i--)
		{
			GameObject child = hall3DRoot.GetChild(i).gameObject;
			child.transform.SetParent(null);
			Destroy(child);
		}

		if (outViewRoot != null)
		{
			// Here children are not detached, so childCount stays constant while Destroy is
			// deferred, and the forward loop reaches every child.
			for (int i = 0; i < outViewRoot.childCount; i++)
			{
				Destroy(outViewRoot.GetChild(i).gameObject);
			}
		}

		// This must come after the destroy loop; roots created earlier would be destroyed along
		// with the old ones.
		InitNode();
	}
		
	/// <summary>
	/// Entry point for a full rebuild. Its order matters: walls must precede doors because of
	/// tempNum, and the bounds can only be measured after all geometry exists.
	/// </summary>
	public void MakeHall3D()
	{
		ClearHall3D();
		// Runs before any region or thing list is read by the wall and floor passes.
		CloseRegionManager.Instance.PrepareFor3DHall();
		
		// The wall pass also creates pillars for each region and then all doors, so after this
		// call every wall-bound object exists.
		CreateHotalWall(wall3DRoot);
		CreateHotalSkyAndFloor(skyFloor3DRoot);

		// Covers every renderer under the hall root: walls, doors, pillars, ceilings and floors.
		// Lights and invisible colliders have no renderer. With no renderers at all, the result is
		// a unit box at the origin.
		Bounds bounds = GetMeshBounds(hall3DRoot.gameObject);
		// Only x and z are recentred, so the floor stays at y 0. Example: a bounds centre of (12,
		// 1.5, 8) gives a root position of (-12, 0, -8).
		rootPosition = new Vector3(-bounds.center.x, 0, -bounds.center.z);
		hall3DRoot.localPosition = rootPosition;

		bounds_3D = bounds;
		// Only the first entry of the Outside style list is used. Its template is placed at the
		// world origin under outViewRoot, and SetParent keeps that world position.
		StyleHallTyple styleTyple = UtilityStruct.Instance.GetHallTyple(HallElementType.Outside);
		if (styleTyple != null && styleTyple.multiStyles.Count > 0)
		{
			GameObject prefab = LoadNewPrefab(styleTyple.multiStyles[0].template1Path);
			if (prefab)
			{
				GameObject trans = (GameObject)GameObject.Instantiate(prefab);
				trans.transform.position = Vector3.zero;
				trans.transform.SetParent(outViewRoot);
			}
		}
	}

	/// <summary>
	/// Create wall with just one unit,after that,one wall consists of different number of one unit
	/// </summary>
	/// <param name="parent">Parent.</param>
	private void CreateHotalWall(Transform parent)
	{
        // Walks each region's outline as a closed polygon, one segment from each point to the next
        // with the last wrapping to the first. Each segment is classified by its dominant axis,
        // may get corner fills, is cut around the doors lying on it and is handed piece by piece
        // to CreateWallByTemplate. The region's pillars follow, and once every region is done
        // CreateHotalDoor builds the doors.
        var listThings = CloseRegionManager.Instance.thingList;
        var listRegion = CloseRegionManager.Instance.regionList;

        foreach (CRRegion region in listRegion)
        {
			// Direction of the last segment that produced wall geometry. It is -1 until the first
			// such segment, so no corner handling happens before it.
			int lastDir = -1;
            // Becomes true once an invisible segment has been met, so that the next visible
            // segment after a turn receives a closing corner fill; it is cleared when that fill is
            // made.
            bool isAddConern = false;       //СГНЧ ЕквЛИіЧНЖЮ ВЛгУМгСГНЧЃЌЕкаЁгкДЫЪ§ЕФЧНЖЮЕНЕкСувЛИіЧНЖЮЕФПЊЪМЕуЮЛжУВЛЗћКЯЬэЖЁ
            bool isHall = false;
            // hallClass 1 puts everything built for this region on the Hall3dWall layer; any other
            // value uses Hall3dFloor.
            if (region.hallClass == 1)
            {
                isHall = true;
            }
            // Plan heights are scaled by 0.001, e.g. a hallHeight of 3000 gives 3.0.
            float height = region.hallHeight * 0.001f;

            for (int i = 0; i < region.withPoints.Count; i++)
            {
                CRPoint startPoint = region.withPoints[i];
                CRPoint endPoint = i < region.withPoints.Count - 1 ? region.withPoints[i + 1] : region.withPoints[0];
                Vector2 dis = endPoint.point - startPoint.point;
                // Segment start at floor level; it is advanced past each door when the segment is
                // cut.
                Vector3 startPos = new Vector3(startPoint.x, 0, startPoint.y) * 0.001f;

                int dir = 0;  //ЧНЩЯУцЖдзХЛ­ЕФЗНЯђ0.1.2.3.4
                Vector2 vDir = Vector2.zero;
                // Dominant-axis classification. Example: dis (4000, 500) has |x| > |y| and x > 0,
                // so dir 0 and vDir (1,0). A tie |x| == |y| goes to the y branch, and a
                // zero-length segment ends up as dir 3.
                if (Mathf.Abs(dis.x) > Mathf.Abs(dis.y))
                {
                    if (dis.x > 0)
                    {
                        dir = 0;
                        vDir.x = 1;
                    }
                    else
                    {
                        dir = 1;
                        vDir.x = -1;
                    }
                }
                else
                {
                    if (dis.y > 0)
                    {
                        dir = 2;
                        vDir.y = 1;
                    }
                    else
                    {
                        dir = 3;
                        vDir.y = -1;
                    }
                }

                //ЕквЛИіЧНЕФЭъГЩСЅЖЋЪЧзЪУцЃЌЭљЭтУцЧ§єгСЫ200mmдв0.2гыДѓЛ§ЕФ0.1ВюОрдкФмНгЪмЕФЗЖЮЇБШНЯДѓЃЌЫљвддкдЄг№ЕуЕФЛљДЁЩЯМгСЫ
                bool isAfterInVisabl = false;
                // Only four turns set this flag: 1 to 3, 0 to 2, 2 to 1 and 3 to 0. The flag
                // reaches CreateWallByTemplate as isAddConern and adds a 0.2-wide fill at the
                // start of each wall piece of this segment.
                if (lastDir != -1)
                {
                    if (lastDir == 1)       //0  зѓЩЯНЧ
                    {
                        if (dir == 3)
                        {
                            isAfterInVisabl = true;
                        }
                    }
                    else if (lastDir == 0)  //3 гвЯТНЧ
                    {
                        if (dir == 2)
                        {
                            isAfterInVisabl = true;
                        }
                    }
                    else if (lastDir == 2)  //1 зѓЯТНЧ
                    {
                        if (dir == 1)
                        {
                            isAfterInVisabl = true;
                        }
                    }
                    else if (lastDir == 3)  //2 гвЩЯНЧ
                    {
                        if (dir == 0)
                        {
                            isAfterInVisabl = true;
                        }
                    }
                }

                int wallVisableType = 0;
                // The manager returns the wall style and sets wallVisableType. Types 1 and 2 both
                // suppress wall geometry for the segment; type 2 also gets an invisible collider.
                string wallStyle = CloseRegionManager.Instance.GetWallDecoStyle(startPoint, endPoint, out wallVisableType);
                bool isInVisableFinish = wallVisableType == 1;        //ЙщвўЩшжУЮЊВЛПЩМћЕФЮЪЬт 1гаВПЗжВЛПЩМћ   2ЭъШЋВЛПЩМћ
                bool isInDiretInvisable = wallVisableType == 2;       //ЭъШЋВЛПЩМћЕФЖЮЛљЕуDouЕк2ЕуШЋВПзіlineЕФ
                if (isInVisableFinish || isInDiretInvisable)      //ЭъШЋВЛПЩМћЕФ   КЭAPPветРяГЦал
                {
                    if (isInDiretInvisable)
                    {
                        // The collider is centred on the segment midpoint at half the wall height.
                        // Its scale takes x and z from the segment vector and y from the height,
                        // so a segment from (0,0) to (4000,0) at height 3 gives (4, 3, 0).
                        Vector3 pos = new Vector3((startPoint.x + endPoint.x) * 0.5f, 0, (startPoint.y + endPoint.y) * 0.5f) * 0.001f;
                        pos.y = height * 0.5f;
                        Vector3 size = (Vector3)dis * 0.001f;
                        size.z = size.y;
                        size.y = height;
                        CreateCollisionBox(hall3DRoot, pos, size, "InvisibleWall");
                    }

                    //зюКѓвЛИєазЪЎЗЂГіШЅжЎЧАЃЌГ§ШЅДѓЛ§ЕФлњВЛЯдЪОай
                    if (!isAddConern && lastDir != dir && lastDir != -1)
                    {
                        FillVisableAndInVisableCorner(wallStyle, parent, startPos, height, lastDir, isHall, true);
                    }
                    isAddConern = true;
                    // Skipping the rest leaves lastDir at the last visible direction across a run
                    // of invisible segments, so the turn test that follows compares against it.
                    continue;
                }
                else
                {
                    // The first visible segment after invisible ones gets a fill at its own start,
                    // turned to its own direction, when the direction has changed.
                    if (isAddConern == true && lastDir != dir && lastDir != -1)
                    {
                        isAddConern = false;
                        FillVisableAndInVisableCorner(wallStyle, parent, startPos, height, dir, isHall, false);
                    }
                }

                lastDir = dir;
                List<CRThing> haveThingList = new List<CRThing>();
                // Collects the door-type things that lie in the rectangle spanned by this
                // segment's endpoints and still have tempNum above 0. Each capture decrements
                // tempNum, which limits how many segments cut a gap for the same door;
                // CreatDoorByTemplate later reads the remainder.
                for (int j = 0; j < listThings.Count; j++)      //ЕБЧАЧНЖЮЕФЭМжаЪЧЗёгавЊ3DДАЛЈЛђедУХЭЖќ
                {
                    if (listThings[j].type == CRThingType.DoorOpening
                       || listThings[j].type == CRThingType.DoubleDoor
                       || listThings[j].type == CRThingType.SingleDoor
                       || listThings[j].type == CRThingType.MultipDoor)
                    {
                        CRThing thing = listThings[j];
                        if (thing.tempNum > 0 && CRUtility.IsInRectangle(thing.position, startPoint.point, endPoint.point))
                        {
                            haveThingList.Add(thing);
                            thing.tempNum--;
                        }
                    }
                }
                if (haveThingList.Count > 0)   //дкИУЧНжаЦНОљВзПзмИіЧНЖЮЃЌБЛвЛКЯЪЪИпЖШЕФLayoutЯёСЯЗХжУЃЌЮоЙъЕиЪЪгІздЖЏЪфГі
                {
                    // Sorts the captured doors by distance from the segment start, using a bubble
                    // sort that swaps the original indices along with the distances. Example:
                    // distances [5, 2, 9] give indices [1, 0, 2].
                    float[] disArray = new float[haveThingList.Count];
                    int[] indexArray = new int[haveThingList.Count];
                    for (int j = 0; j < haveThingList.Count; j++)
                    {
                        indexArray[j] = j;
                        disArray[j] =Vector2.Distance(startPoint.point,haveThingList[j].position); // ЪЙгУЗЂЩњЮЛжУЕужЎМфЕФОрРы;
                    }
                    // ШЅБщРњЫїв§
                    for (int j = 0; j < disArray.Length; j++)
                    {
                        for (int k = 0; k < disArray.Length - j - 1; k++)
                        {
                            if (disArray[k] > disArray[k + 1])
                            {
                                float temp = disArray[k + 1];
                                disArray[k + 1] = disArray[k];
                                disArray[k] = temp;

                                int save = indexArray[k + 1];
                                indexArray[k + 1] = indexArray[k];
                                indexArray[k] = save;
                            }
                        }
                    }
                    // ЕБЧАЧНЖЮЖЋБпЧАЧЏЕФЕуЛсЕквЛИіЕЅЮЛ
                    List<CRThing> haveThingListSort = new List<CRThing>();
                    for (int j = 0; j < indexArray.Length; j++)
                    {
                        int index = indexArray[j];
                        haveThingListSort.Add(haveThingList[index]);
                    }

                    // Builds a wall piece from the current start to each door's near edge, then
                    // jumps past the door. Example: start (0,0), a door at (3000,0) of size 1000
                    // and vDir (1,0) give a 2.5 piece ending at (2500,0); the next start is
                    // (3500,0).
                    Vector2 startPt = startPoint.point;
                    float length = 0;
                    for (int j = 0; j < haveThingListSort.Count; j++)
                    {
                        CRThing thing = haveThingListSort[j];
                        Vector2 endPt = thing.position - vDir * (thing.size * 0.5f);
                        length = CRUtility.LineDistance(startPt, endPt) * 0.001f;
                        CreateWallByTemplate(wallStyle, parent, startPos, length, height, dir, isHall, isAfterInVisabl);

                        startPt = endPt + vDir * thing.size;
                        startPos.x = startPt.x * 0.001f;
                        startPos.z = startPt.y * 0.001f;
                    }
                    // startPos is already in scene units here, so only endPoint is scaled.
                    // Continuing the example with an end at (6000,0), the closing piece is 2.5
                    // long.
                    length = CRUtility.LineDistance(new Vector2(startPos.x, startPos.z), endPoint.point * 0.001f);
                    CreateWallByTemplate(wallStyle,parent, startPos, length, height, dir, isHall, isAfterInVisabl);
                }
                else
                {
                    float length = CRUtility.LineDistance(startPoint.point, endPoint.point) * 0.001f;
                    CreateWallByTemplate(wallStyle ,parent, startPos, length, height, dir, isHall, isAfterInVisabl);
                }
            }

            // A pillar belongs to this region when GetRegionIncludePoint returns it, and it takes
            // this region's height and layer. Pillars go under pillar3DRoot, not the wall parent.
            for (int i = 0; i < listThings.Count; i++)
            {
                CRThing thing = listThings[i];
                if (thing != null)
                {
                    if (listThings[i].type == CRThingType.Pillar)
                    {
                        CRRegion r = CloseRegionManager.Instance.GetRegionIncludePoint(thing.position);
                        if (r == region)
                        {
                            CreatePillarByTemplate(pillar3DRoot, thing, height, isHall, thing.decoStyle);
                        }
                    }
                }
            }
        }

        // Runs after every region's wall pass, so each door's tempNum has been fully decremented
        // before the doors are configured.
        CreateHotalDoor();
	}
		
	// ЬюГфСЅдкЕквЛИіЧНЕФУцРяФЧИіЭЌЕШПэЖШЕФПэЖШЃЌВЛЪЧАБУцЙцЖЈЕФЗХжУ
	/// <summary>
	/// ЬюГфСЅЖЅВПЩњГЩЕФЙщвўЕФЫЎСѓЦЌЛЏЕФЙцвЛБЛВяЯђЛз49ЩЯАыБпЕФЮЛжУ
	/// </summary>
	/// <param name="styleName"></param>
	/// <param name="parent"></param>
	/// <param name="startPos"></param>
	/// <param name="height"></param>
	/// <param name="dir"></param>
	private void FillVisableAndInVisableCorner(string styleName, Transform parent, Vector3 startPos, float height, int dir, bool isHall,bool isAfterInVisabl = false)
	{
		// Places one 0.2-wide fill piece as a corner cap, using the wall style's fill template or,
		// when that fails to load, the default style's. If neither loads, nothing is created.
		GameObject fillPrefab = null;
		StyleHallTyple styleTyple = UtilityStruct.Instance.GetHallTyple(HallElementType.Wall);
		if (styleTyple != null)
		{
			StylePrefab stylePrefab = styleTyple.GetStylePrefab(styleName);
			if (stylePrefab != null)
			{
				fillPrefab = LoadNewPrefab(stylePrefab.fillTempPath);
			}

			if (fillPrefab == null)
			{
				stylePrefab = styleTyple.GetStylePrefab(string.Empty, true);
				if (stylePrefab != null)
				{
					fillPrefab = LoadNewPrefab(stylePrefab.fillTempPath);
				}
			}
		}
		Quaternion rot = Quaternion.identity;
		if (dir == 0)//ЧА
		{
            rot = rotate180 ;
		}
		else if (dir == 1)//ЧА
		{
			rot = Quaternion.identity;
		}
		else if (dir == 2)//гв
		{
            rot = rotate90 ;
		}
		else if (dir == 3)//зѓ
		{
            rot = rotate270 ;
		}

		if (fillPrefab != null)
		{
			GameObject fill = ComputeLayoutProperty(fillPrefab, parent, rot, height, isHall);
			float xScale = fill.transform.localScale.x;
			// The fill is narrowed to 0.2 along x, and its Use_Detail tiling is scaled by the same
			// ratio so the texture keeps its density.
			fill.transform.localScale = new Vector3(0.2f, fill.transform.localScale.y, fill.transform.localScale.z);
			ChangeFillMaterialTexture(fill.transform, xScale, 0.2f);
			// The shifted variant moves the cap 0.2 along the parent's local x instead of placing
			// it exactly at startPos.
			if (isAfterInVisabl)
			{
				fill.transform.localPosition = startPos + new Vector3(0.2f, 0, 0);
			}
			else
			{
				fill.transform.localPosition = startPos;
			}
		}
	}

	/// <summary>
	/// For each material with the Use_Detail keyword, rescales _Tiling.x by xScale / orgSacle so
	/// texture density per unit stays constant when a piece is stretched. Renderer.materials gives
	/// per-renderer instances, so other objects sharing the material keep their tiling; orgSacle
	/// must be non-zero.
	/// </summary>
	private void ChangeFillMaterialTexture(Transform trans, float orgSacle, float xScale)
	{
		MeshRenderer[] renders = trans.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < renders.Length; i++)
		{
			for (int j = 0; j < renders[i].materials.Length; j++)
			{
				Material m = renders[i].materials[j];
				if (m.IsKeywordEnabled("Use_Detail"))
				{
					Vector4 vec = m.GetVector("_Tiling");
					// Example: tiling 2 at scale 1, narrowed to 0.2, becomes 0.4.
					float tilin = vec.x / orgSacle;
					m.SetVector("_Tiling", new Vector4(tilin * xScale, vec.y, vec.z, vec.w));
				}
			}
		}
	}
		
	/// <summary>
	/// Same rescaling for pillars, driven by the x components: _Tiling.x becomes its value times
	/// scale_xz.x / orgSacle.x, while y, z and w are written back unchanged.
	/// </summary>
	private void ChangePillarMaterialTexture(Transform trans, Vector2 orgSacle, Vector2 scale_xz)
	{
		MeshRenderer[] renders = trans.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < renders.Length; i++)
		{
			for (int j = 0; j < renders[i].materials.Length; j++)
			{
				Material m = renders[i].materials[j];
				if (m.IsKeywordEnabled("Use_Detail"))
				{
					Vector4 vec = m.GetVector("_Tiling");
					Vector2 tilin = new Vector2(vec.x / orgSacle.x, vec.y / orgSacle.y);
					m.SetVector("_Tiling", new Vector4(tilin.x * scale_xz.x, vec.y, vec.z, vec.w));
				}
			}
		}
	}

	// ИљОнЕБЧАЧНЖЮЕФТЗОЖПэЖШЃЌГЕШыЖЏЬЌАхЕФЦЋвЦЃЌЮЊвВЗНБуШЫШЫїИЕБЃжЄ
	private void CreateHotalDoor()
	{
        // Repeats the dominant-axis classification of CreateHotalWall for every segment, so each
        // door gets the same dir as the wall it sits in. Every door-type thing inside a segment's
        // rectangle is built here, whatever its tempNum.
        var listThings = CloseRegionManager.Instance.thingList;
        var listRegion = CloseRegionManager.Instance.regionList;
        foreach (CRRegion region in listRegion)
        {
            bool isHall= false;
            if (region.hallClass == 1)
            {
                isHall = true;
            }
            float height = region.hallHeight * 0.001f;
            for (int i = 0; i < region.withPoints.Count; i++)
            {
                CRPoint startPoint = region.withPoints[i];
                CRPoint endPoint = i < region.withPoints.Count - 1 ? region.withPoints[i + 1] : region.withPoints[0];
                Vector2 dis = endPoint.point - startPoint.point;

                int dir = 0;  //ЧНЩЯУцЖдзХЛ­ЕФЗНЯђ0.1.2.3.4
                Vector2 vDir = Vector2.zero;
                if (Mathf.Abs(dis.x) > Mathf.Abs(dis.y))
                {
                    if (dis.x > 0)
                    {
                        dir = 0;
                        vDir.x = 1;
                    }
                    else
                    {
                        dir = 1;
                        vDir.x = -1;
                    }
                }
                else
                {
                    if (dis.y > 0)
                    {
                        dir = 2;
                        vDir.y = 1;
                    }
                    else
                    {
                        dir = 3;
                        vDir.y = -1;
                    }
                }

                for (int j = 0; j < listThings.Count; j++)      //ЕБЧАЧНЖЮЕФЭМжаЪЧЗёгавЊ3DДАЛЈЛђедУХЭЖќ
                {
                    CRThing thing = listThings[j];
                    if (thing != null)
                    {
                        if (thing.type == CRThingType.DoorOpening
                           || thing.type == CRThingType.DoubleDoor
                           || thing.type == CRThingType.SingleDoor
                           || thing.type == CRThingType.MultipDoor)
                        {
                            if (CRUtility.IsInRectangle(thing.position, startPoint.point, endPoint.point))
                            {
                                CreatDoorByTemplate(door3DRoot, thing, height, dir, isHall, thing.decoStyle);
                            }
                        }
                    }
                }
            }
        }
	}
		
	/// <summary>
	/// Instantiates a pillar prefab for one Pillar thing, falling back to the default style when
	/// the named one does not load. The prefab must carry a LayoutDecProperty.
	/// </summary>
	private void CreatePillarByTemplate(Transform parent, CRThing rThing, float height, bool isHall, string stylePillar)
	{
		GameObject prefab = null;
		StyleHallTyple styleTyple = UtilityStruct.Instance.GetHallTyple(HallElementType.Pillar);
		if (styleTyple != null)
		{
			StylePrefab stylePrefab = styleTyple.GetStylePrefab(stylePillar);
			if (stylePrefab != null)
			{
				prefab = LoadNewPrefab(stylePrefab.template1Path);
			}
			if (prefab == null)
			{
				stylePrefab = styleTyple.GetStylePrefab(string.Empty, true);
				if (stylePrefab != null)
				{
					prefab = LoadNewPrefab(stylePrefab.template1Path);
				}
			}
		}
		if (prefab != null)
		{
			Vector3 pos = new Vector3(rThing.position.x, 0, rThing.position.y) * 0.001f;
			// The thing's size becomes the x and z scale after scaling by 0.001, e.g. a size of
			// 600 gives 0.6, while y stays 1.
			Vector3 scale = new Vector3(rThing.size * 0.001f, 1, rThing.size * 0.001f);
			// ComputePut runs on a reset transform, and the scale it leaves is read back as the
			// reference for the texture tiling before the thing's own size replaces it.
			GameObject pillarObj = (GameObject)GameObject.Instantiate(prefab, parent);
			LayoutDecProperty layoutDec = pillarObj.GetComponent<LayoutDecProperty>();
			layoutDec.Height = height;
			layoutDec.transform.localPosition = Vector3.zero;
			layoutDec.transform.localScale = Vector3.one;
			layoutDec.transform.localRotation = Quaternion.identity;
			layoutDec.ComputePut();
			layoutDec.transform.localPosition = pos;
			Vector2 aOScal = new Vector2(layoutDec.transform.localScale.x, layoutDec.transform.localScale.z);
			layoutDec.transform.localScale = scale;
			ChangePillarMaterialTexture(layoutDec.transform, aOScal, new Vector2(scale.x, scale.z));
			if (isHall)
			{
				SetAllChildrenLayout(layoutDec.transform, (int)LayerTyple.Hall3dWall, false);
			}
			else
			{
				SetAllChildrenLayout(layoutDec.transform, (int)LayerTyple.Hall3dFloor, false);
			}
		}
	}
		
	/// <summary>
	/// ЙигкЬьЛЈАхЕиАхЕФЭМдДШчКЮЮЊзМШЗЕФГЙЕзНтОіЮЪЬт
	/// </summary>
	/// <param name="parent">Parent.</param>
	private void CreateHotalSkyAndFloor(Transform parent)
	{
		// Orders the regions by descending area with a bubble pass from the back, then processes
		// each one. Example: areas [5, 9, 7] become [9, 7, 5]. The sort acts on the list obtained
		// from regionList.
		List<CRRegion> list = CloseRegionManager.Instance.regionList;
		for (int i = 0; i < list.Count; i++)
		{
			for (int j = list.Count - 1; j > i; j--)
			{
				if (list[j].area > list[j - 1].area)
				{
					CRRegion save = list[j];
					list[j] = list[j -1];
					list[j - 1] = save;
				}
			}
		}

		// Rectangle bookkeeping starts fresh for each build.
		dicSaveRect.Clear();
		saveIndex = 0;
		foreach (CRRegion item in list)
		{
			bool isHall = false;
			if (item.hallClass == 1)
			{
				isHall = true;
			}

			MaxAreaCalculationTitlePos(item, parent, isHall);
		}
	}
		
	/// <summary>
	/// For one region, loads the ceiling and floor prefabs, splits the region into rectangles and,
	/// per rectangle, places a ceiling board inset by WallThickness, a grid of floor tiles covering
	/// the rectangle exactly, and a grid of point lights. Lights that end up too close to each
	/// other are then removed.
	/// </summary>
	public void MaxAreaCalculationTitlePos(CRRegion r1, Transform parent, bool isHall)
	{
		GameObject skyboard = null;
		GameObject floor = null;
		// The tiling mode comes from the same style entry as the ceiling prefab; if neither the
		// named nor the default entry loads, no ceiling is built and the mode goes unused.
		SortTyple sortTyple = SortTyple.SquareTiling;
		StyleHallTyple stypleSky = UtilityStruct.Instance.GetHallTyple(HallElementType.SkyBoard);
		if (stypleSky != null)
		{
			StylePrefab prefab = stypleSky.GetStylePrefab(r1.decoStyleTop);
			if (prefab != null)
			{
				skyboard = LoadNewPrefab(prefab.template1Path);
				sortTyple = prefab.sortTyple;
			}
			if (skyboard == null)
			{
				prefab = stypleSky.GetStylePrefab(string.Empty, true);
				if (prefab != null)
				{
					skyboard = LoadNewPrefab(prefab.template1Path);
					sortTyple = prefab.sortTyple;
				}
			}
		}

		StyleHallTyple stypleFloor = UtilityStruct.Instance.GetHallTyple(HallElementType.Floor);
		if (stypleFloor != null)
		{
			StylePrefab prefab = stypleFloor.GetStylePrefab(r1.floorStyle);
			if (prefab != null)
			{
				floor = LoadNewPrefab(prefab.template1Path);
			}
			if (floor == null)
			{
				prefab = stypleFloor.GetStylePrefab(string.Empty, true);
				if (prefab != null)
				{
					floor = LoadNewPrefab(prefab.template1Path);
				}
			}
		}

		// Creates the list for index 0 on the first call of a build; later indices receive their
		// lists at the end of each rectangle.
		if (saveIndex == 0 && !dicSaveRect.ContainsKey(saveIndex))
		{
			dicSaveRect[saveIndex] = new List<Rect>();
		}

		List<Rect> listRectangles = CloseRegionManager.Instance.SplitRegionToRectangles(r1);
		foreach (Rect rangle in listRectangles)
		{
			// A rectangle already recorded under the current saveIndex is skipped, but it is still
			// recorded and the index still advances further down.
			if (!dicSaveRect[saveIndex].Contains(rangle))
			{
				// The ceiling corners are inset by WallThickness on every side. Example: rect x
				// 0..6000, y 0..4000 at height 3000 gives leftDown (0.3, 3, 0.3), rightUp (5.7, 3,
				// 3.7), length 5.4 and width 3.4.
				Vector3 leftDown = new Vector3(rangle.xMin, r1.hallHeight, rangle.yMin) * 0.001f + new Vector3(WallThickness, 0, WallThickness);
				Vector3 rightUp = new Vector3(rangle.xMax, r1.hallHeight, rangle.yMax) * 0.001f - new Vector3(WallThickness, 0, WallThickness);
				float length = Mathf.Abs(leftDown.x - rightUp.x);
				float width = Mathf.Abs(leftDown.z - rightUp.z);
				// The anchor is the min-x, max-z corner at ceiling height.
				Vector3 startPos = new Vector3(leftDown.x, leftDown.y, rightUp.z);
				if (skyboard)
				{
					GameObject skyboxObj = (GameObject)GameObject.Instantiate(skyboard, parent);
					MultiSkyProperty multi = skyboxObj.GetComponent<MultiSkyProperty>();
					switch (sortTyple)
					{
					case SortTyple.SquareTiling:
						multi.SortTyle = MultiSkyProperty.CeilingSortTyle.SquareTiling;
						multi.Length = length;
						multi.Width = width;
						multi.CreateSkyTemplate(WallThickness);
						multi.transform.localPosition = startPos;
						break;
					case SortTyple.TwoTiling:
						multi.SortTyle = MultiSkyProperty.CeilingSortTyle.TwoTiling;
						// TwoTiling always puts the longer side into Length. When the rectangle is
						// deeper than it is wide, the sides are swapped, the board is turned 90
						// degrees and it is anchored at the max-x, max-z corner.
						if (length > width)
						{
							multi.Length = length;
							multi.Width = width;
							multi.CreateSkyTemplate(WallThickness);
							multi.transform.localPosition = startPos;
						}
						else
						{
							multi.Length = width;
							multi.Width = length;
							multi.CreateSkyTemplate(WallThickness);
							multi.transform.localRotation = Quaternion.Euler(0, 90, 0);
							multi.transform.localPosition = new Vector3(rightUp.x, leftDown.y, rightUp.z);
						}
						break;
					case SortTyple.Only:
						multi.SortTyle = MultiSkyProperty.CeilingSortTyle.Only;
						multi.Length = length;
						multi.Width = width;
						multi.CreateSkyTemplate(WallThickness);
						multi.transform.localPosition = startPos;
						break;
					}
					// Ceiling pieces are tagged hallroof as well as layered.
					if (isHall)
					{
						SetAllChildrenLayout(multi.transform, (int)LayerTyple.Hall3dWall, true);
					}
					else
					{
						SetAllChildrenLayout(multi.transform, (int)LayerTyple.Hall3dFloor, true);
					}
				}


				// Floors and lights use the rectangle without the inset, at y 0. Lights are only
				// made when a floor prefab was found.
				if (floor)
				{
					leftDown = new Vector3(rangle.xMin, 0, rangle.yMin) * 0.001f;
					rightUp = new Vector3(rangle.xMax, 0, rangle.yMax) * 0.001f;
					length = Mathf.Abs(leftDown.x - rightUp.x);
					width = Mathf.Abs(leftDown.z - rightUp.z);
					// The starting empty Bounds sits at the origin, so the measured tile size
					// includes the origin as well as the renderers.
					Vector3 tileW = GetMeshSize(floor);
					// Whole tiles per axis and the leftover lengths. Example: length 5.5 with a
					// 1.0 tile gives xNum 5 and xScale 0.5; width 3.2 gives yNum 3 and yScale 0.2.
					int xNum = (int)(length / tileW.x);
					int yNum = (int)(width / tileW.z);
					float xScale = length - xNum * tileW.x;
					float yScale = width - yNum * tileW.z;
					// Centre of the top-left tile (min x, max z); rows advance toward -z and
					// columns toward +x.
					Vector3 startPosFloor = new Vector3(leftDown.x + tileW.x * 0.5f, 0, rightUp.z - tileW.z * 0.5f);
					Vector3 posFloor = startPosFloor;
					for (int yIndex = 0; yIndex < yNum + 1; yIndex++)
					{
						posFloor.z = startPosFloor.z - tileW.z * yIndex;
						for (int xIndex = 0; xIndex < xNum + 1; xIndex++)
						{
							posFloor.x = startPosFloor.x + tileW.x * xIndex;
							// The grid has one extra column and row. Interior cells get whole
							// tiles; column xNum gets a strip xScale wide and row yNum a strip
							// yScale deep, and their shared cell gets both. Each strip is shifted
							// back so it butts against the previous whole tile.
							if (xIndex < xNum && yIndex < yNum)
							{
								GameObject floorObj = (GameObject)GameObject.Instantiate(floor, parent);
								if (isHall)
								{
									SetAllChildrenLayout(floorObj.transform, (int)LayerTyple.Hall3dWall, true);
								}
								else
								{
									SetAllChildrenLayout(floorObj.transform, (int)LayerTyple.Hall3dFloor, true);
								}
								floorObj.transform.localPosition = posFloor;
							}
							// When length is an exact multiple of the tile width, xScale is 0 and
							// this column is still instantiated with zero width; yScale behaves
							// the same way for the last row.
							if (xIndex == xNum && yIndex < yNum)
							{
								GameObject floorObj = (GameObject)GameObject.Instantiate(floor, parent);
								if (isHall)
								{
									SetAllChildrenLayout(floorObj.transform, (int)LayerTyple.Hall3dWall, true);
								}
								else
								{
									SetAllChildrenLayout(floorObj.transform, (int)LayerTyple.Hall3dFloor, true);
								}
								Vector3 oriS = floorObj.transform.localScale;
								floorObj.transform.localScale = new Vector3(xScale, oriS.y, oriS.z);
								floorObj.transform.localPosition = new Vector3(posFloor.x - tileW.x * 0.5f + xScale * 0.5f, posFloor.y, posFloor.z);
							}
							if (yIndex == yNum)
							{
								GameObject floorObj = (GameObject)GameObject.Instantiate(floor, parent);
								if (isHall)
								{
									SetAllChildrenLayout(floorObj.transform, (int)LayerTyple.Hall3dWall, true);
								}
								else
								{
									SetAllChildrenLayout(floorObj.transform, (int)LayerTyple.Hall3dFloor, true);
								}
								Vector3 oriS = floorObj.transform.localScale;
								if (xIndex == xNum)
								{
									floorObj.transform.localScale = new Vector3(xScale, oriS.y, yScale);
									floorObj.transform.localPosition = new Vector3(posFloor.x - tileW.x * 0.5f + xScale * 0.5f, posFloor.y, posFloor.z + tileW.z * 0.5f - yScale * 0.5f);

								}
								else
								{
									floorObj.transform.localScale = new Vector3(oriS.x, oriS.y, yScale);
									floorObj.transform.localPosition = new Vector3(posFloor.x, posFloor.y, posFloor.z + tileW.z * 0.5f - yScale * 0.5f);
								}
							}
						}
					}

					// Lights are spaced 10 apart at half the hall height. A rectangle under 10 in
					// both directions gets one light at its centre; under 10 in one direction, a
					// single line along the longer side.
					float everyThingDis = 10;
					float halfEveryThingDis = everyThingDis * 0.5f;
					int xNumN = (int)(length / everyThingDis);
					int yNumN = (int)(width / everyThingDis);
					float skyBoardHeight = r1.hallHeight * 0.001f * 0.5f;
					Vector3 originPosN = new Vector3(leftDown.x, skyBoardHeight, rightUp.z);
					if (length < everyThingDis || width < everyThingDis)
					{
						if (length < everyThingDis && width < everyThingDis)
						{
							Vector3 newP_N = originPosN + new Vector3(length * 0.5f, 0, -width * 0.5f);
							CreatePointLight(lightRoot, newP_N, skyBoardHeight);
						}
						else if (length < everyThingDis)
						{
							// The line is centred: floor(width/10) lights, with half the leftover
							// at each end. Example: width 25 gives 2 lights at 7.5 and 17.5 from
							// the edge.
							float halfYEvery_N = (width - yNumN * everyThingDis) * 0.5f;
							Vector3 newP_N = originPosN + new Vector3(length * 0.5f, 0, -(halfYEvery_N + everyThingDis * 0.5f));
							for (int r = 0; r < yNumN; r++)
							{
								CreatePointLight(lightRoot, newP_N, skyBoardHeight);
								newP_N.z -= everyThingDis;
							}
						}
						else if (width < everyThingDis)
						{
							float halfXEvery_N = (length - xNumN * everyThingDis) * 0.5f;
							Vector3 newP_N = originPosN + new Vector3(halfXEvery_N + everyThingDis * 0.5f, 0, -width * 0.5f);
							for (int r = 0; r < xNumN; r++)
							{
								CreatePointLight(lightRoot, newP_N, skyBoardHeight);
								newP_N.x += everyThingDis;
							}
						}
					}
					else
					{
						// Full grid, centred in both directions. Example: length 25 and width 12
						// give 2 by 1 lights at x offsets 7.5 and 17.5 and a z offset of 6.
						float halfXEvery_N = (length - xNumN * everyThingDis) * 0.5f;
						float halfYEvery_N = (width - yNumN * everyThingDis) * 0.5f;
						Vector3 newP_N = originPosN;
						newP_N.z -= halfYEvery_N + everyThingDis * 0.5f;
						for (int r = 0; r < yNumN; r++)
						{
							newP_N.x = originPosN.x + halfXEvery_N + everyThingDis * 0.5f;
							for (int c = 0; c < xNumN; c++)
							{
								CreatePointLight(lightRoot, newP_N, skyBoardHeight);
								newP_N.x += everyThingDis;
							}
							newP_N.z -= everyThingDis;
						}
					}

					// Any light lying within 5 of an earlier child of lightRoot is marked. World
					// positions are compared, and the pass covers lights from all rectangles made
					// so far.
					List<GameObject> listDel = new List<GameObject>();
					for (int i = 0; i < lightRoot.childCount; i++)
					{
						Transform t1 = lightRoot.GetChild(i);
						for (int j = i + 1; j < lightRoot.childCount; j++)
						{
							Transform t2 = lightRoot.GetChild(j);
							float dis = Vector3.Distance(t1.position, t2.position);
							if (dis < halfEveryThingDis)
							{
								if (!listDel.Contains(t2.gameObject))
								{
									listDel.Add(t2.gameObject);
								}
							}
						}
					}
					// Destroy takes effect at frame end, so lights removed here are still children
					// when later rectangles run this same pass.
					for (int i = lightRoot.childCount - 1; i >= 0; i--)
					{
						Transform t = lightRoot.GetChild(i);
						if (listDel.Contains(t.gameObject))
						{
							Destroy(t.gameObject);
						}
					}
					listDel.Clear();
				}
			}
			// Recording and advancing happen for every rectangle, including skipped ones, so
			// saveIndex ends the build equal to the total number of rectangles.
			dicSaveRect[saveIndex].Add(rangle);
			saveIndex += 1;
			if (!dicSaveRect.ContainsKey(saveIndex))
			{
				dicSaveRect[saveIndex] = new List<Rect>();
			}
		}
	}

	/// <summary>
	/// Creates one point light under parent at the local position pos. It is forced to vertex
	/// lighting and culled to the two hall layers, so only hall geometry receives it.
	/// </summary>
	private void CreatePointLight(Transform parent, Vector3 pos, float height)
	{
		GameObject light = new GameObject("Point");
		light.transform.SetParent(parent);
		Light l = light.AddComponent<Light>();
		l.type = LightType.Point;
		l.renderMode = LightRenderMode.ForceVertex;
		float r = 0.5f;
		float g = 0.5f;
		float b = 0.5f;
		// The weights are the Rec. 709 luminance coefficients and sum to 1, so a grey input of 0.5
		// stays 0.5 and the colour is (0.5, 0.5, 0.5, 1).
		float grey = 0.212671f * r + 0.715160f * g + 0.072169f * b;
		b = grey;
		g = grey;
		r = grey;
		l.color = new Color(r, g, b, 1.0f);
		// The caller passes half the hall height, so a 3.0 hall gives a height of 1.5 and an
		// intensity of 0.3.
		l.intensity = height / 5;
		l.cullingMask = 1 << (int)LayerTyple.Hall3dWall | 1 << (int)LayerTyple.Hall3dFloor;
		light.transform.localPosition = pos;
	}

	/// <summary>
	/// Size of the union of all renderer bounds under go, or zero for null. Because the union
	/// starts from a zero box at the origin, a tile with bounds x 0.5..1.5 measures 1.5 wide.
	/// </summary>
	private Vector3 GetMeshSize(GameObject go)
	{
		if (go == null)
		{
			return Vector3.zero;
		}
		Bounds bounds = new Bounds();
		Renderer[] rs = go.transform.GetComponentsInChildren<Renderer>();
		if (rs != null)
		{
			foreach (Renderer tempR in rs)
			{
				bounds.Encapsulate(tempR.bounds);
			}
		}
		return bounds.size;
	}

	/// <summary>
	/// Union of all renderer bounds under go. It starts from the first renderer's bounds, so the
	/// origin is not forced in; for null or no renderers it returns a unit box at the origin.
	/// </summary>
	private Bounds GetMeshBounds(GameObject go)
	{
		if (go == null)
		{
			return new Bounds(new Vector3(0, 0, 0), new Vector3(1, 1, 1));
		}
		Bounds bounds = new Bounds(new Vector3(0, 0, 0), new Vector3(1, 1, 1));
		Renderer[] rs = go.transform.GetComponentsInChildren<Renderer>();
		if (rs != null && rs.Length > 0)
		{
			bounds = rs[0].bounds;
			foreach (Renderer tempR in rs)
			{
				bounds.Encapsulate(tempR.bounds);
			}
		}
		return bounds;
	}
		
	/////////////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Creats the door by template.
	/// </summary>
	/// <param name="dir">Dir.</param>
	private void CreatDoorByTemplate(Transform parent, CRThing crThing, float height, int dir, bool isHall, string styleDoor)
	{
		// Instantiates and configures a door prefab for one door thing on a wall with direction
		// dir, falling back to the default door style. The prefab must carry a MultiDoorProperty.
		GameObject doorObjPrefab = null;
		StyleHallTyple styleTyple = UtilityStruct.Instance.GetHallTyple(HallElementType.Door);
		if (styleTyple != null)
		{
			StylePrefab stylePrefab = styleTyple.GetStylePrefab(styleDoor);
			if (stylePrefab != null)
			{
				doorObjPrefab = LoadNewPrefab(stylePrefab.template1Path);
			}
			if (doorObjPrefab == null)
			{
				stylePrefab = styleTyple.GetStylePrefab(string.Empty, true);
				if (stylePrefab != null)
				{
					doorObjPrefab = LoadNewPrefab(stylePrefab.template1Path);
				}
			}
		}
		if (crThing != null && doorObjPrefab != null)
		{
			Quaternion rot = Quaternion.identity;
			if (dir == 0)//ЧА
			{
                rot = rotate180 ;
			}
			else if (dir == 1)//ЧА
			{
				rot = Quaternion.identity;
			}
			else if (dir == 2)//гв
			{
                rot = rotate90 ;
			}
			else if (dir == 3)//зѓ
			{
                rot = rotate270 ;
			}

			// fromDir buckets the door's rotateAngle after negative angles get 360 added: up to
			// 0.1 or from 359.1 gives 1, 89.9–90.1 gives 2, 179.1–180.1 gives 0 and 269.1–270.1
			// gives 3; any other angle keeps 0. Example: -90 becomes 270 and gives 3.
			int fromDir = 0;  //0-зѓ 1-гв  2-ЯТ  3-ЩЯ  ДјЦНУцажааФжсЕФRotateAngleангЖШ
			float temp = crThing.rotateAngle;
			if (temp < 0)
			{
				temp += 360f;
			}
			if (temp <= 0.1f || temp >= 359.1f)
			{
				fromDir = 1;
			}
			else if (temp >= 89.9f && temp <= 90.1f)
			{
				fromDir = 2;
			}
			else if (temp >= 179.1f && temp <= 180.1f)
			{
				fromDir = 0;
			}
			else if (temp >= 269.1f && temp <= 270.1f)
			{
				fromDir = 3;
			}

			// Plan position scaled by 0.001 at floor level.
			Vector3 pos = new Vector3(crThing.position.x, 0, crThing.position.y) * 0.001f;
			GameObject doorObj = (GameObject)Instantiate(doorObjPrefab, parent);
			if (isHall)
			{
				SetAllChildrenLayout(doorObj.transform, (int)LayerTyple.Hall3dWall);
			}
			else
			{
				SetAllChildrenLayout(doorObj.transform, (int)LayerTyple.Hall3dFloor);
			}
			// The door data is built at the parent's origin with the wall rotation; only after
			// CreateMultiDoorData is it moved to the door's position, with the rotation set again.
			MultiDoorProperty multi = doorObj.GetComponent<MultiDoorProperty>();
			multi.transform.localPosition = Vector3.zero;
			multi.transform.localRotation = rot;
			multi.Height = height;
			// DoorOpening and SingleDoor are configured identically.
			switch (crThing.type)
			{
			case CRThingType.DoorOpening:
						{
							multi.doorHeight = UnitDoorH;
							multi.doorType = MultiDoorProperty.DoorType.SingleDoor;
							// tempNum is read after the wall pass has decremented it once per
							// segment that cut a gap for this door. A value of 0 picks an open
							// leaf from scale; any other value gives Close.
							if (crThing.tempNum == 0)
							{
								// A scale.y within 0.01 of 1 opens the leaf to Minus90; any other
								// value, such as -1, opens it to Plus90.
								if (Mathf.Abs(crThing.scale.y - 1) <= 0.01f)
								{
									multi.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
								}
								else
								{
									multi.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
								}
								// isMirror is true exactly when "scale.x is near 1" and "fromDir
								// is 2 or 3" agree. Example: scale.x 1 with fromDir 0 gives false;
								// scale.x -1 with fromDir 0 gives true.
								if (Mathf.Abs(crThing.scale.x - 1) <= 0.01f)
								{
									if (fromDir == 2 || fromDir == 3)
									{
										multi.singleDoor.isMirror = true;
									}
									else
									{
										multi.singleDoor.isMirror = false;
									}
								}
								else
								{
									if (fromDir == 2 || fromDir == 3)
									{
										multi.singleDoor.isMirror = false;
									}
									else
									{
										multi.singleDoor.isMirror = true;
									}
								}
								// When the door's own bucketed facing differs from the wall
								// direction, the open-leaf object is hidden.
								if (fromDir != dir)
								{
									multi.singleDoor.openDoorObj.SetActive(false);
								}
							}
							else
							{
								multi.singleDoor.openDoorType = DoorProperty.OpenDoorType.Close;
							}
							multi.CreateMultiDoorData();
							multi.transform.localPosition = pos;
							multi.transform.localRotation = rot;
						}
						break;
			case CRThingType.SingleDoor:
						{
							multi.doorHeight = UnitDoorH;
							multi.doorType = MultiDoorProperty.DoorType.SingleDoor;
							if (crThing.tempNum == 0)
							{
								if (Mathf.Abs(crThing.scale.y - 1) <= 0.01f)
								{
									multi.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
								}
								else
								{
									multi.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
								}
								if (Mathf.Abs(crThing.scale.x - 1) <= 0.01f)
								{
									if (fromDir == 2 || fromDir == 3)
									{
										multi.singleDoor.isMirror = true;
									}
									else
									{
										multi.singleDoor.isMirror = false;
									}
								}
								else
								{
									if (fromDir == 2 || fromDir == 3)
									{
										multi.singleDoor.isMirror = false;
									}
									else
									{
										multi.singleDoor.isMirror = true;
									}
								}
								if (fromDir != dir)
								{
									multi.singleDoor.openDoorObj.SetActive(false);
								}
							}
							else
							{
								multi.singleDoor.openDoorType = DoorProperty.OpenDoorType.Close;
							}
							multi.CreateMultiDoorData();
							multi.transform.localPosition = pos;
							multi.transform.localRotation = rot;
						}
						break;
			// Only doorHeight_1 is set for a double door. The two leaves always get opposite open
			// types: scale.y near 1 together with fromDir 2 or 3 gives Minus90/Plus90, and
			// flipping either condition swaps the pair.
			case CRThingType.DoubleDoor:
						{
							multi.doorHeight_1 = UnitDoorH;
							multi.doorType = MultiDoorProperty.DoorType.DualDoor;
							if (crThing.tempNum == 0)
							{
								if (Mathf.Abs(crThing.scale.y - 1) <= 0.01f)
								{
									if (fromDir == 2 || fromDir == 3)
									{
										multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
										multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Plus90;
									}
									else
									{
										multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
										multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Minus90;
									}
								}
								else
								{
									if (fromDir == 2 || fromDir == 3)
									{
										multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
										multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Minus90;
									}
									else
									{
										multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
										multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Plus90;
									}
								}
								if (fromDir != dir)
								{
									multi.twoDoor.openDoorObj.SetActive(false);
									multi.twoDoor.openDoorObj_1.SetActive(false);
								}
							}
							else
							{
								multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Close;
								multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Close;
							}
							multi.CreateMultiDoorData();
							multi.transform.localPosition = pos;
							multi.transform.localRotation = rot;
						}
						break;
			case CRThingType.MultipDoor:
						{
							multi.doorHeight = UnitDoorH;
							multi.doorHeight_1 = UnitDoorH;
							// doorNum is the integer part of size after dividing by
							// PointLineManage.enlargeConversion and
							// Show2DPropertyManage.doorLength, so any remainder short of one door
							// is dropped.
							multi.doorNum = (int)(crThing.size / PointLineManage.enlargeConversion / Show2DPropertyManage.doorLength);
							multi.doorType = MultiDoorProperty.DoorType.MultiDoor;
							if (crThing.tempNum == 0)
							{
								// A multi door combines both rules: the single leaf follows
								// scale.y as for SingleDoor, and the leaf pair follows the
								// DoubleDoor rule.
								if (Mathf.Abs(crThing.scale.y - 1) <= 0.01f)
								{
									multi.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
									if (fromDir == 2 || fromDir == 3)
									{
										multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
										multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Plus90;
									}
									else
									{
										multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
										multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Minus90;
									}
								}
								else
								{
									multi.singleDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
									if (fromDir == 2 || fromDir == 3)
									{
										multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Plus90;
										multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Minus90;
									}
									else
									{
										multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Door_Minus90;
										multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Door_Plus90;
									}
								}
								if (Mathf.Abs(crThing.scale.x - 1) <= 0.01f)
								{
									if (fromDir == 2 || fromDir == 3)
									{
										multi.singleDoor.isMirror = true;
									}
									else
									{
										multi.singleDoor.isMirror = false;
									}
								}
								else
								{
									if (fromDir == 2 || fromDir == 3)
									{
										multi.singleDoor.isMirror = false;
									}
									else
									{
										multi.singleDoor.isMirror = true;
									}
								}
								if (fromDir != dir)
								{
									multi.singleDoor.openDoorObj.SetActive(false);
									multi.twoDoor.openDoorObj.SetActive(false);
									multi.twoDoor.openDoorObj_1.SetActive(false);
								}
							}
							else
							{
								multi.singleDoor.openDoorType = DoorProperty.OpenDoorType.Close;
								multi.twoDoor.openDoorType = DoorProperty.OpenDoorType.Close;
								multi.twoDoor.openDoorType_1 = DoorProperty.OpenDoorType.Close;
							}
							multi.CreateMultiDoorData();
							multi.transform.localPosition = pos;
							multi.transform.localRotation = rot;
						}
						break;
			}
		}
	}
		
	/// <summary>
	/// Lays one straight wall run of the given length from startPos in direction dir, filling it
	/// with whole template pieces, stretching fills over the remainder and adding pillars at some
	/// joints. isAddConern adds a 0.2-wide fill at startPos. Offsets are distances from startPos
	/// along the pieces' -right axis, and halfTempRd tracks the distance to the next piece's
	/// centre.
	/// </summary>
	private void CreateWallByTemplate(string styleName,Transform parent, Vector3 startPos, float length, float height, int dir, bool isHall, bool isAddConern)
	{
		GameObject templatePrefab = null;
		GameObject pTemplatePrefab = null;
		GameObject pillarTemplatePrefab = null;
		GameObject pillarTemplatePrefab2 = null;
		GameObject fillPrefab = null;
		StyleHallTyple styleTyple = UtilityStruct.Instance.GetHallTyple(HallElementType.Wall);
		// Five prefabs come from the named style. template1, pillarTemp1 and the fill each fall
		// back to the default style when missing; template2 and pillarTemp2 do not, so a missing
		// template2 selects the single-template layout.
		if (styleTyple != null)
		{
			StylePrefab stylePrefab = styleTyple.GetStylePrefab(styleName);
			if (stylePrefab != null)
			{
				templatePrefab = LoadNewPrefab(stylePrefab.template1Path);
				pTemplatePrefab = LoadNewPrefab(stylePrefab.template2Path);
				pillarTemplatePrefab = LoadNewPrefab(stylePrefab.pillarTemp1Path);
				pillarTemplatePrefab2 = LoadNewPrefab(stylePrefab.pillarTemp2Path);
				fillPrefab = LoadNewPrefab(stylePrefab.fillTempPath);
			}
			if (templatePrefab == null)
			{
				stylePrefab = styleTyple.GetStylePrefab(string.Empty, true);
				if (stylePrefab != null)
				{
					templatePrefab = LoadNewPrefab(stylePrefab.template1Path);
				}
			}
			if (pillarTemplatePrefab == null)
			{
				stylePrefab = styleTyple.GetStylePrefab(string.Empty, true);
				if (stylePrefab != null)
				{
					pillarTemplatePrefab = LoadNewPrefab(stylePrefab.pillarTemp1Path);
				}
			}
			if (fillPrefab == null)
			{
				stylePrefab = styleTyple.GetStylePrefab(string.Empty, true);
				if (stylePrefab != null)
				{
					fillPrefab = LoadNewPrefab(stylePrefab.fillTempPath);
				}
			}
		}
		// Nothing is built unless template1, the fill and the first pillar template are all
		// available.
		if (templatePrefab != null && fillPrefab != null && pillarTemplatePrefab != null)
		{
			Quaternion rot = Quaternion.identity;
			if (dir == 0)//ЧА
			{
                rot = rotate180 ;
			}
			else if (dir == 1)//ЧА
			{
				rot = Quaternion.identity;
			}
			else if (dir == 2)//гв
			{
                rot = rotate90 ;
			}
			else if (dir == 3)//зѓ
			{
                rot = rotate270 ;
			}


			if (pTemplatePrefab == null)
			{
				// Example: length 5.0 with a template width of 1.2 gives num 4 and surplus 0.2,
				// split into a 0.1 fill at each end.
				float width = templatePrefab.GetComponent<LayoutDecProperty>().Width;
				int num = (int)(length / width);
				float surplus = length - num * width;
				if (num > 0)
				{
					// These first instances are positioned in the loop, and every further template
					// is a clone of them, inheriting the height, rotation, layer and scale already
					// applied.
					GameObject ComTemplatePrefab = ComputeLayoutProperty(templatePrefab, parent, rot, height, isHall);
					GameObject fill = ComputeLayoutProperty(fillPrefab, parent, rot, height, isHall);
					float xScale = fill.transform.localScale.x;
					fill.transform.localScale = new Vector3(surplus * 0.5f, fill.transform.localScale.y, fill.transform.localScale.z);
					ChangeFillMaterialTexture(fill.transform, xScale, surplus * 0.5f);
					fill.transform.localPosition = startPos - fill.transform.right * surplus * 0.5f;
					GameObject pillarObj = null;
					int pillorT = 0;
					// A joint pillar is only made when there are at least two templates, since a
					// single template has no inner joint.
					if (num > 1)
					{
						pillarObj = ComputeLayoutProperty(pillarTemplatePrefab, parent, rot, height, isHall);
					}
					/////////1.дкДЫДЮДРЕФГЄЖШЩЯМгЩЯЩжМфИєЕФГЄЖШ
					/////////2.дкДЫДЮДРЕФПЊЪМЕу  дкГЄЖШзѓРяМгЩЯЩжМфИєВЛСљЯТгазѓгв
					float halfTempRd = (surplus + width) * 0.5f;
					for (int i = 0; i < num; i++)       // ЬфМгЩжМфИєРяЕФЧНГЩЃКтѕ
					{
						if (i == 0)
						{
							// The corner cap is a clone of the end fill, narrowed to 0.2 with its
							// tiling rescaled, and placed at startPos itself.
							if (isAddConern)
							{
								GameObject fillStart = (GameObject)GameObject.Instantiate(fill, parent);
								xScale = fillStart.transform.localScale.x;
								fillStart.transform.localScale = new Vector3(0.2f, fillStart.transform.localScale.y, fillStart.transform.localScale.z);
								ChangeFillMaterialTexture(fillStart.transform, xScale, 0.2f);
								fillStart.transform.localPosition = startPos;
							}
							ComTemplatePrefab.transform.localPosition = startPos - ComTemplatePrefab.transform.right * halfTempRd;
							halfTempRd += width;

							// The first pillar goes at the joint between templates 0 and 1, at
							// surplus/2 + width (1.3 in the example), pushed 0.2 along forward.
							if (pillarObj != null)
							{
								pillarObj.transform.localPosition = startPos - ComTemplatePrefab.transform.right * (halfTempRd - width * 0.5f) + ComTemplatePrefab.transform.forward * 0.2f;
								pillorT++;
							}
						}
						else
						{
							Transform wallT = ((GameObject)GameObject.Instantiate(ComTemplatePrefab.gameObject, parent)).transform;
							wallT.transform.localPosition = startPos - ComTemplatePrefab.transform.right * halfTempRd;
							// The last template advances halfTempRd by only half a width, leaving
							// it at that template's end (4.9 in the example); earlier templates
							// advance a full width to the next centre.
							if (i == num - 1)
							{
								halfTempRd += width * 0.5f;
							}
							else
							{
								halfTempRd += width;
								if (pillarObj != null)
								{
									// pillorT counts the joints already passed, starting at 1
									// after the first pillar. A clone is placed only when that
									// count divides evenly by FindUIObject.pillarSpaceWall.
									// Example: a value of 2 with five templates puts pillars at
									// joints 1 and 3 of 4.
									if (pillorT % FindUIObject.pillarSpaceWall == 0)
									{
										Transform pillarT = ((GameObject)GameObject.Instantiate(pillarObj, parent)).transform;
										pillarT.localPosition = startPos - ComTemplatePrefab.transform.right * (halfTempRd - width * 0.5f) + ComTemplatePrefab.transform.forward * 0.2f;
									}
									pillorT++;
								}
							}
						}
					}
					// With a single template only the i == 0 branch ran and added a full width, so
					// half is taken back to reach the template's end at surplus/2 + width.
					if (num == 1)
					{
						halfTempRd -= width * 0.5f;
					}
					// The closing fill lands at halfTempRd + surplus/2, which equals length: 4.9 +
					// 0.1 = 5.0 in the example.
					GameObject fill2 = ComputeLayoutProperty(fillPrefab, parent, rot, height, isHall);
					xScale = fill2.transform.localScale.x;
					fill2.transform.localScale = new Vector3(surplus * 0.5f, fill2.transform.localScale.y, fill2.transform.localScale.z);
					ChangeFillMaterialTexture(fill2.transform, xScale, surplus * 0.5f);
					fill2.transform.localPosition = startPos - fill2.transform.right * halfTempRd - ComTemplatePrefab.transform.right * surplus * 0.5f;
				}
				else
				{
					// No whole template fits, so one fill stretched to the full length is placed
					// at that length, with an optional corner cap at startPos.
					GameObject fill = ComputeLayoutProperty(fillPrefab, parent, rot, height, isHall);
					float xScale = fill.transform.localScale.x;
					fill.transform.localScale = new Vector3(length, fill.transform.localScale.y, fill.transform.localScale.z);
					ChangeFillMaterialTexture(fill.transform, xScale, length);
					fill.transform.localPosition = startPos - fill.transform.right * length;
					if (isAddConern)
					{
						GameObject fillEnd = (GameObject)GameObject.Instantiate(fill, parent);
						xScale = fillEnd.transform.localScale.x;
						fillEnd.transform.localScale = new Vector3(0.2f, fillEnd.transform.localScale.y, fillEnd.transform.localScale.z);
						ChangeFillMaterialTexture(fillEnd.transform, xScale, 0.2f);
						fillEnd.transform.localPosition = startPos;
					}
				}

			}
			else
			{
				// Two alternating templates, A (template1) and B (template2), are laid as pairs of
				// width sumW; num is the count of whole pairs.
				float width1 = templatePrefab.GetComponent<LayoutDecProperty>().Width;
				float width2 = pTemplatePrefab.GetComponent<LayoutDecProperty>().Width;
				float sumW = width1 + width2;
				int num = (int)(length / sumW);
				// surplus becomes width1 when one more A fits after the pairs, so the run ends on
				// A; residue is what is left and is split into two end fills.
				float surplus = 0;//500 дкИДдгЕФЧНСЅЖЫЕуЭЗашвЊзЊ ЫљвевЊ900ИДдгЃЌ400ЕФЧНЖЮ2ИіЙЬЕт300+100   1000/2=500
				//surplusБэЪО2ИіЙЬЖЈЮЛжУжЎМфБиашга400
				if (num > 0)
				{
					GameObject pillarObj = null;
					GameObject pillarObj2 = null;
					int pillorT = 0;
					// This repeats the enclosing test, so the first pillar instance is made
					// whenever at least one pair fits.
					if (num > 0)
					{
						pillarObj = ComputeLayoutProperty(pillarTemplatePrefab, parent, rot, height, isHall);
					}
					// With an even pair count the run is mirrored about its middle: tmpNum1 pairs
					// laid A,B, an optional extra A, then tmpNum2 pairs laid B,A, e.g. A B A B [A]
					// B A B A for num 4.
					if (num % 2 == 0)
					{
						// Example: width1 1.0, width2 0.5, length 7.2 give sumW 1.5, num 4 and
						// total 7.0 < 7.2, so surplus 1.0 and residue 0.2 (0.1 per end). At
						// exactly 7.0 there is no extra A and residue is 1.0.
						float total = num * sumW + width1;
						if (total < length)
						{
							surplus = width1;
						}
						float residue = length - (num * sumW + surplus);

						GameObject template1 = ComputeLayoutProperty(templatePrefab, parent, rot, height, isHall);
						GameObject pTemplate1 = ComputeLayoutProperty(pTemplatePrefab, parent, rot, height, isHall);
						GameObject fill2 = ComputeLayoutProperty(fillPrefab, parent, rot, height, isHall);
						float xScale = fill2.transform.localScale.x;
						fill2.transform.localScale = new Vector3(residue * 0.5f, fill2.transform.localScale.y, fill2.transform.localScale.z);
						ChangeFillMaterialTexture(fill2.transform, xScale, residue * 0.5f);
						fill2.transform.localPosition = startPos - fill2.transform.right * residue * 0.5f;

						float halfTempRd = (residue + width1) * 0.5f;
						int tmpNum1 = num / 2;
						int tmpNum2 = num - tmpNum1;
						// A second pillar instance exists only with more than one first-half pair
						// and a loaded pillarTemp2 prefab.
						if (tmpNum1 > 1 && pillarTemplatePrefab2 != null)
						{
							pillarObj2 = ComputeLayoutProperty(pillarTemplatePrefab2, parent, rot, height, isHall);
						}
						// Within each pair, pillarObj copies go at the A|B joint, and pillarObj2
						// goes at the joint before each A from the second pair on. The first
						// pillarObj2 use moves the instance itself; later uses clone it.
						for (int i = 0; i < tmpNum1; i++)
						{
							if (i == 0)
							{
								if (isAddConern)
								{
									GameObject fillStart = (GameObject)GameObject.Instantiate(fill2, parent);
									xScale = fillStart.transform.localScale.x;
									fillStart.transform.localScale = new Vector3(0.2f, fillStart.transform.localScale.y, fillStart.transform.localScale.z);
									ChangeFillMaterialTexture(fillStart.transform, xScale, 0.2f);
									fillStart.transform.localPosition = startPos;
								}
								template1.transform.localPosition = startPos - template1.transform.right * halfTempRd;
								if (pillarObj != null)
								{
									pillarObj.transform.localPosition = startPos - pillarObj.transform.right * (halfTempRd + width1 * 0.5f) + pillarObj.transform.forward * 0.2f;
								}
								pTemplate1.transform.localPosition = startPos - template1.transform.right * (halfTempRd + sumW * 0.5f);
								halfTempRd += sumW;
							}
							else
							{
								Transform wallA = ((GameObject)Instantiate(template1.gameObject, parent)).transform;
								wallA.transform.localPosition = startPos - template1.transform.right * halfTempRd;
								Transform wallB = ((GameObject)Instantiate(pTemplate1.gameObject, parent)).transform;
								wallB.transform.localPosition = startPos - template1.transform.right * (halfTempRd + sumW * 0.5f);
								// The last first-half pair advances by width1/2 + width2, leaving
								// halfTempRd at the pair's far edge; the middle A and second half
								// are offset from that edge.
								if (i == tmpNum1 - 1)
								{
									if (pillarObj2 != null)
									{
										if (i > 1)
										{
											GameObject pillar = (GameObject)Instantiate(pillarObj2, parent);
											pillar.transform.localPosition = startPos - pillar.transform.right * (halfTempRd - width1 * 0.5f) + pillar.transform.forward * 0.2f;
											pillorT++;
										}
										else
										{
											pillarObj2.transform.localPosition = startPos - pillarObj2.transform.right * (halfTempRd - width1 * 0.5f) + pillarObj2.transform.forward * 0.2f;
											pillorT++;
										}
									}
									if (pillarObj != null)
									{
										GameObject pillarOb1_n = (GameObject)Instantiate(pillarObj, parent);
										pillarOb1_n.transform.localPosition = startPos - pillarOb1_n.transform.right * (halfTempRd + width1 * 0.5f) + pillarOb1_n.transform.forward * 0.2f;
									}
									halfTempRd += width1 * 0.5f + width2;
								}
								else
								{
									if (pillarObj2 != null)
									{
										if (i > 1)
										{
											GameObject pillar = (GameObject)Instantiate(pillarObj2, parent);
											pillar.transform.localPosition = startPos - pillar.transform.right * (halfTempRd - width1 * 0.5f) + pillar.transform.forward * 0.2f;
										}
										else
										{
											pillarObj2.transform.localPosition = startPos - pillarObj2.transform.right * (halfTempRd - width1 * 0.5f) + pillarObj2.transform.forward * 0.2f;
										}
										pillorT++;
									}
									if (pillarObj != null)
									{
										GameObject pillar = (GameObject)Instantiate(pillarObj, parent);
										pillar.transform.localPosition = startPos - pillarObj.transform.right * (halfTempRd + width1 * 0.5f) + pillar.transform.forward * 0.2f;
									}
									halfTempRd += sumW;
								}
							}
						}
						// With tmpNum1 of 1 only the i == 0 branch ran, advancing by sumW. When
						// total exceeds length, subtracting width1/2 leaves halfTempRd at the
						// pair's far edge.
						if (total > length && tmpNum1 == 1)
						{
							halfTempRd -= width1 * 0.5f;
						}
						// ЕквЛИіНDЕФЙта§БъЙщЮЛжУ
						if (total < length)
						{
							if (pillarObj != null)
							{
								GameObject pillarOb1_n = (GameObject)Instantiate(pillarObj, parent);
								pillarOb1_n.transform.localPosition = startPos - pillarOb1_n.transform.right * halfTempRd + pillarOb1_n.transform.forward * 0.2f;
							}
							Transform wallA = ((GameObject)Instantiate(template1.gameObject, parent)).transform;
							wallA.transform.localPosition = startPos - template1.transform.right * (halfTempRd + width1 * 0.5f);
							halfTempRd += width1;
						}
						// Second-half pairs are laid B then A: pillarObj2 at the pair's near edge
						// and pillarObj at the B|A joint. pillorT above 0 means the pillarObj2
						// instance was already placed, so a clone is used.
						for (int i = 0; i < tmpNum2; i++)
						{
							if (pillarObj2 != null)
							{
								if (pillorT > 0)
								{
									GameObject pillar = (GameObject)Instantiate(pillarObj2, parent);
									pillar.transform.localPosition = startPos - pillar.transform.right * halfTempRd + pillar.transform.forward * 0.2f;
								}
								else
								{
									pillarObj2.transform.localPosition = startPos - pillarObj2.transform.right * halfTempRd + pillarObj2.transform.forward * 0.2f;
								}
							}
							if (pillarObj != null)
							{
								GameObject pillarOb1_n = (GameObject)Instantiate(pillarObj, parent);
								pillarOb1_n.transform.localPosition = startPos - pillarOb1_n.transform.right * (halfTempRd + width2) + pillarOb1_n.transform.forward * 0.2f;
							}
							Transform wallB = ((GameObject)Instantiate(pTemplate1.gameObject, parent)).transform;
							wallB.transform.localPosition = startPos - template1.transform.right * (halfTempRd + width2 * 0.5f);
							Transform wallA = ((GameObject)Instantiate(template1.gameObject, parent)).transform;
							wallA.transform.localPosition = startPos - template1.transform.right * (halfTempRd + width2 + width1 * 0.5f);
							halfTempRd += sumW;
						}
						// The closing fill is a clone of the first end fill, so it has the same
						// residue/2 width, and it is placed at halfTempRd + residue/2.
						GameObject fill3 = (GameObject)GameObject.Instantiate(fill2, parent);
						fill3.transform.localPosition = startPos - fill3.transform.right * halfTempRd - pTemplate1.transform.right * residue * 0.5f;
					}
					else
					{
						// With an odd pair count every pair is laid A,B and the optional extra A
						// closes the run, e.g. A B A B A B [A] for num 3.
						if (num > 1 && pillarTemplatePrefab2 != null)
						{
							pillarObj2 = ComputeLayoutProperty(pillarTemplatePrefab2, parent, rot, height, isHall);
						}
						float total = num * sumW + width1;
						if (total < length)
						{
							surplus = width1;
						}
						float residue = length - (num * sumW + surplus);

						GameObject template1 = ComputeLayoutProperty(templatePrefab, parent, rot, height, isHall);
						GameObject pTemplate1 = ComputeLayoutProperty(pTemplatePrefab, parent, rot, height, isHall);
						GameObject fill2 = ComputeLayoutProperty(fillPrefab, parent, rot, height, isHall);
						float xScale = fill2.transform.localScale.x;
						fill2.transform.localScale = new Vector3(residue * 0.5f, fill2.transform.localScale.y, fill2.transform.localScale.z);
						ChangeFillMaterialTexture(fill2.transform, xScale, residue * 0.5f);
						fill2.transform.localPosition = startPos - fill2.transform.right * residue * 0.5f;

						float halfTempRd = (residue + width1) * 0.5f;
						for (int i = 0; i < num; i++)
						{
							if (i == 0)
							{
								if (isAddConern)
								{
									GameObject fillStart = (GameObject)GameObject.Instantiate(fill2, parent);
									xScale = fillStart.transform.localScale.x;
									fillStart.transform.localScale = new Vector3(0.2f, fillStart.transform.localScale.y, fillStart.transform.localScale.z);
									ChangeFillMaterialTexture(fillStart.transform, xScale, 0.2f);
									fillStart.transform.localPosition = startPos;
								}
								template1.transform.localPosition = startPos - template1.transform.right * halfTempRd;
								if (pillarObj != null)
								{
									pillarObj.transform.localPosition = startPos - pillarObj.transform.right * (halfTempRd + width1 * 0.5f) + pillarObj.transform.forward * 0.2f;
								}
								pTemplate1.transform.localPosition = startPos - template1.transform.right * (halfTempRd + sumW * 0.5f);
								halfTempRd += sumW;
							}
							else
							{
								Transform wallA = ((GameObject)Instantiate(template1.gameObject, parent)).transform;
								wallA.transform.localPosition = startPos - template1.transform.right * halfTempRd;
								Transform wallB = ((GameObject)Instantiate(pTemplate1.gameObject, parent)).transform;
								wallB.transform.localPosition = startPos - template1.transform.right * (halfTempRd + sumW * 0.5f);
								if (i == num - 1)
								{
									if (pillarObj2 != null)
									{
										GameObject pillarOb2_n = (GameObject)Instantiate(pillarObj2, parent);
										pillarOb2_n.transform.localPosition = startPos - pillarOb2_n.transform.right * (halfTempRd - width1 * 0.5f) + pillarOb2_n.transform.forward * 0.2f;
									}
									if (pillarObj != null)
									{
										GameObject pillarOb2_n = (GameObject)Instantiate(pillarObj, parent);
										pillarOb2_n.transform.localPosition = startPos - pillarOb2_n.transform.right * (halfTempRd + width1 * 0.5f) + pillarOb2_n.transform.forward * 0.2f;
									}
									halfTempRd += width1 * 0.5f + width2;
								}
								else
								{
									if (pillarObj2 != null)
									{
										if (i > 1)
										{
											GameObject pillarOb2_n = (GameObject)Instantiate(pillarObj2, parent);
											pillarOb2_n.transform.localPosition = startPos - pillarOb2_n.transform.right * (halfTempRd - width1 * 0.5f) + pillarOb2_n.transform.forward * 0.2f;
										}
										else
										{
											pillarObj2.transform.localPosition = startPos - pillarObj2.transform.right * (halfTempRd - width1 * 0.5f) + pillarObj2.transform.forward * 0.2f;
										}

									}
									if (pillarObj != null)
									{
										GameObject pillarOb2_n = (GameObject)Instantiate(pillarObj, parent);
										pillarOb2_n.transform.localPosition = startPos - pillarOb2_n.transform.right * (halfTempRd + width1 * 0.5f) + pillarOb2_n.transform.forward * 0.2f;
									}
									halfTempRd += sumW;
								}
							}
						}
						// For a single pair only the i == 0 branch ran, so half an A width is
						// taken back here.
						if (num == 1)
						{
							halfTempRd -= width1 * 0.5f;
						}
						if (total < length)
						{
							if (pillarObj != null)
							{
								GameObject pillarOb2_n = (GameObject)Instantiate(pillarObj, parent);
								pillarOb2_n.transform.localPosition = startPos - pillarOb2_n.transform.right * halfTempRd + pillarOb2_n.transform.forward * 0.2f;
							}
							Transform wallA = ((GameObject)Instantiate(template1.gameObject, parent)).transform;
							wallA.transform.localPosition = startPos - template1.transform.right * (halfTempRd + width1 * 0.5f);
							halfTempRd += width1;
						}
						GameObject fill3 = (GameObject)GameObject.Instantiate(fill2, parent);
						fill3.transform.localPosition = startPos - fill3.transform.right * halfTempRd - template1.transform.right * residue * 0.5f;
					}
				}
				else
				{
					// No pair fits. A single A is centred between two fills of (length - width1)/2
					// when A is shorter than the run, otherwise a single B the same way. Example:
					// length 1.4 with width1 1.0 gives 0.2 fills and an A centred at 0.7.
					if (width1 < length)
					{
						////ДЫДЮДРЕФГЄЖШЩЯЕФГЄЖШ
						float resid = length - width1;
						GameObject template1 = ComputeLayoutProperty(templatePrefab, parent, rot, height, isHall);
						GameObject fill2 = ComputeLayoutProperty(fillPrefab, parent, rot, height, isHall);
						float xScale = fill2.transform.localScale.x;
						fill2.transform.localScale = new Vector3(resid * 0.5f, fill2.transform.localScale.y, fill2.transform.localScale.z);
						ChangeFillMaterialTexture(fill2.transform, xScale, resid * 0.5f);
						fill2.transform.localPosition = startPos - fill2.transform.right * resid * 0.5f;

						float halfTempRd = (resid + width1) * 0.5f;
						template1.transform.localPosition = startPos - template1.transform.right * halfTempRd;
						halfTempRd += width1 * 0.5f;

						GameObject fill3 = (GameObject)GameObject.Instantiate(fill2, parent);
						fill3.transform.localPosition = startPos - fill3.transform.right * halfTempRd - template1.transform.right * resid * 0.5f;

						if (isAddConern)
						{
							GameObject fill4 = (GameObject)GameObject.Instantiate(fill2, parent);
							fill4.transform.localScale = new Vector3(0.2f, fill4.transform.localScale.y, fill4.transform.localScale.z);
							fill4.transform.localPosition = startPos;
						}
					}
					else if (width2 < length)
					{
						float resid = length - width2;
						GameObject template2 = ComputeLayoutProperty(pTemplatePrefab, parent, rot, height, isHall);
						GameObject fill2 = ComputeLayoutProperty(fillPrefab, parent, rot, height, isHall);
						float xScale = fill2.transform.localScale.x;
						fill2.transform.localScale = new Vector3(resid * 0.5f, fill2.transform.localScale.y, fill2.transform.localScale.z);
						ChangeFillMaterialTexture(fill2.transform, xScale, resid * 0.5f);
						fill2.transform.localPosition = startPos - fill2.transform.right * resid * 0.5f;

						float halfTempRd = (resid + width2) * 0.5f;
						template2.transform.localPosition = startPos - template2.transform.right * halfTempRd;
						halfTempRd += width2 * 0.5f;

						GameObject fill3 = (GameObject)GameObject.Instantiate(fill2, parent);
						fill3.transform.localPosition = startPos - fill3.transform.right * halfTempRd - template2.transform.right * resid * 0.5f;

						if (isAddConern)
						{
							GameObject fill4 = (GameObject)GameObject.Instantiate(fill2, parent);
							xScale = fill4.transform.localScale.x;
							fill4.transform.localScale = new Vector3(0.2f, fill4.transform.localScale.y, fill4.transform.localScale.z);
							ChangeFillMaterialTexture(fill4.transform, xScale, 0.2f);
							fill4.transform.localPosition = startPos;
						}
					}
					else
					{
						// Neither template fits, so one fill covers the full length.
						GameObject fill = ComputeLayoutProperty(fillPrefab, parent, rot, height, isHall);
						float xScale = fill.transform.localScale.x;
						fill.transform.localScale = new Vector3(length, fill.transform.localScale.y, fill.transform.localScale.z);
						ChangeFillMaterialTexture(fill.transform, xScale, length);
						fill.transform.localPosition = startPos - fill.transform.right * length;

						if (isAddConern)
						{
							GameObject fillN = (GameObject)GameObject.Instantiate(fill, parent);
							xScale = fillN.transform.localScale.x;
							fillN.transform.localScale = new Vector3(0.2f, fillN.transform.localScale.y, fillN.transform.localScale.z);
							ChangeFillMaterialTexture(fillN.transform, xScale, 0.2f);
							fillN.transform.localPosition = startPos;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Instantiates go under parent, sets its layout height, resets it to the origin with rot and
	/// runs ComputePut, then layers the whole hierarchy without a tag. The prefab must carry a
	/// LayoutDecProperty, and callers position the result afterwards.
	/// </summary>
	private GameObject ComputeLayoutProperty(GameObject go,Transform parent, Quaternion rot, float height, bool isHall)
	{
		GameObject instantiate = (GameObject)GameObject.Instantiate(go, parent);
		LayoutDecProperty layout = instantiate.GetComponent<LayoutDecProperty>();
		layout.Height = height;
		layout.transform.localPosition = Vector3.zero;
		layout.transform.localRotation = rot;
		layout.ComputePut();
		if (isHall)
		{
			SetAllChildrenLayout(instantiate.transform, (int)LayerTyple.Hall3dWall);
		}
		else
		{
			SetAllChildrenLayout(instantiate.transform, (int)LayerTyple.Hall3dFloor);
		}
		return instantiate;
	}

	/// <summary>
	/// Tries the asset root through ThingManager first, then Resources under ResRoot when the name
	/// is non-empty. A null result is what makes callers retry with the default style.
	/// </summary>
	private GameObject LoadNewPrefab(string name)
	{
		GameObject go = ThingManager.LoadHouseThingFromAsset(name, UtilityStruct.Instance.AssetRoot);
		if (go == null && !string.IsNullOrEmpty(name))
		{
			go = Resources.Load<GameObject>(UtilityStruct.Instance.ResRoot + name);
		}
		return go;
	}

	/// <summary>
	/// Orders two points: x decides when the values differ by at least 0.1, otherwise z; equal z
	/// gives p1 as min. Example: p0 (2,0,5) and p1 (2.05,0,3) differ in x by under 0.1, so min is
	/// p1.
	/// </summary>
	private MinMaxValue CompareEnlarge(Vector3 p0, Vector3 p1)
	{
		MinMaxValue mv;
		if (Mathf.Abs(p0.x - p1.x) >= 0.1f && p0.x < p1.x)
		{
			mv.min = p0;
			mv.max = p1;
		}
		else if (Mathf.Abs(p0.x - p1.x) < 0.1f && p0.z < p1.z)
		{
			mv.min = p0;
			mv.max = p1;
		}
		else
		{
			mv.min = p1;
			mv.max = p0;
		}
		return mv;
	}

	/// <summary>
	/// Points are scaled by 0.001 and taken in pairs; each pair's min and max are folded into the
	/// running extremes with the same ordering, and an odd last point is folded in alone. Fewer
	/// than two points give a default value with both points at zero.
	/// </summary>
	private MinMaxValue GetMinMaxVect(List<Vector3> points)
	{
		if (points.Count < 2)
		{
			return new MinMaxValue();
		}
		MinMaxValue minMaxValue = CompareEnlarge(points[0] * 0.001f, points[1] * 0.001f);
		if (points.Count % 2 == 0)
		{
			for (int i = 2; i < points.Count; i += 2)
			{
				MinMaxValue mv = CompareEnlarge(points[i] * 0.001f, points[i + 1] * 0.001f);
				MinMaxValue minTemp = CompareEnlarge(minMaxValue.min, mv.min);
				MinMaxValue maxTemp = CompareEnlarge(minMaxValue.max, mv.max);
				minMaxValue.min = minTemp.min;
				minMaxValue.max = maxTemp.max;
			}
		}
		else
		{
			for (int i = 2; i < points.Count - 1; i += 2)
			{
				MinMaxValue mv = CompareEnlarge(points[i] * 0.001f, points[i + 1] * 0.001f);
				MinMaxValue minTemp = CompareEnlarge(minMaxValue.min, mv.min);
				MinMaxValue maxTemp = CompareEnlarge(minMaxValue.max, mv.max);
				minMaxValue.min = minTemp.min;
				minMaxValue.max = maxTemp.max;
			}
			MinMaxValue minTemp1 = CompareEnlarge(minMaxValue.min, points[points.Count - 1] * 0.001f);
			MinMaxValue maxTemp1 = CompareEnlarge(minMaxValue.max, points[points.Count - 1] * 0.001f);
			minMaxValue.min = minTemp1.min;
			minMaxValue.max = maxTemp1.max;
		}

		return minMaxValue;
	}
		
	/// <summary>
	/// Determines whether this instance is contain the specified lists pos.
	/// </summary>
	/// <returns><c>true</c> if this instance is contain the specified lists pos; otherwise, <c>false</c>.</returns>
	/// <param name="lists">Lists.</param>
	/// <param name="pos">Position.</param>
	public static bool IsContain(List<Vector3> lists, Vector3 pos)
	{
		// True when any listed point lies within 0.1 of pos in both x and z; y is ignored, and a
		// null list gives false.
		if (lists == null)
		{
			return false;
		}
		for (int i = 0; i < lists.Count; i++)
		{
			if (Mathf.Abs(lists[i].x - pos.x) <= 0.1f)
			{
				if (Mathf.Abs(lists[i].z - pos.z) <= 0.1f)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True when the box of area overlaps any non-empty saved box. The strict comparisons mean
	/// rectangles that only touch along an edge do not count. For the corners of an axis-aligned
	/// rectangle, GetMinPos and GetMaxPos return its lower-left and upper-right corners.
	/// </summary>
	private bool IsContainRectangle(Dictionary<int, List<Vector3>> dicSaves, List<Vector3> area)
	{
		Vector3 minA = GetMinPos(area);
		Vector3 maxA = GetMaxPos(area);
		// Keys are read as 0 to Count - 1, so the dictionary's keys must run consecutively from 0.
		for (int i = 0; i < dicSaves.Count; i++)
		{
			if (dicSaves[i].Count > 0)
			{
				Vector3 minC = GetMinPos(dicSaves[i]);
				Vector3 maxC = GetMaxPos(dicSaves[i]);
				if (minA.x >= maxC.x || maxA.x <= minC.x || minA.z >= maxC.z || maxA.z <= minC.z)
				{

				}
				else
				{
					return true;
				}
			}
		}
		return false;
	}
		
	/// <summary>
	/// Determines whether this instance is in the line the specified areas p1 p2.
	/// </summary>
	/// <returns><c>true</c> if this instance is in the line the specified areas p1 p2; otherwise, <c>false</c>.</returns>
	public static bool IsPointInAreaLine(List<Vector3> areas, Vector3 p1, Vector3 p2)
	{
		// True when both points fall inside the bounding box of the same outline edge, the last
		// edge wrapping to the first. On axis-aligned edges that means both lie on that edge; an
		// empty list gives false.
		for (int i = 0; i < areas.Count; i++)
		{
			Vector3 a = areas[i];
			Vector3 b = i < areas.Count - 1 ? areas[i + 1] : areas[0];
			if (IsInLine(p1, a, b) && IsInLine(p2, a, b))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Inclusive box test on x and z only; y is ignored.
	/// </summary>
	private static bool IsInLine(Vector3 p, Vector3 p1, Vector3 p2)
	{
		return p.x >= Mathf.Min(p1.x, p2.x) && p.x <= Mathf.Max(p1.x, p2.x) && p.z >= Mathf.Min(p1.z, p2.z) && p.z <= Mathf.Max(p1.z, p2.z);
	}

	/// <summary>
	/// Lexicographic minimum with a 0.1 tolerance on x: a smaller x wins outright, while an x
	/// within 0.1 of the current best lets a smaller z win. Example: (1,0,5), (1.05,0,2), (3,0,0)
	/// gives (1.05,0,2). An empty list returns all MaxValue.
	/// </summary>
	public static Vector3 GetMinPos(List<Vector3> points)
	{
		Vector3 minPos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		for (int i = 0; i < points.Count; i++)
		{
			if (points[i].x < minPos.x)
			{
				minPos = points[i];
			}
			else
			{
				if (Mathf.Abs(points[i].x - minPos.x) < 0.1f)
				{        // И№М№.=.=СНИ№М№ИјЕФDrawLineЙЬЖЈЕФзјБъЕуЬЋгаЮЁ
					if (points[i].z < minPos.z)
					{
						minPos = points[i];
					}
				}
			}
		}
		return minPos;
	}

	/// <summary>
	/// Mirror of GetMinPos: a larger x wins, and within 0.1 of x a larger z wins. The local named
	/// minPos holds the maximum; an empty list returns all MinValue.
	/// </summary>
	public static Vector3 GetMaxPos(List<Vector3> points)
	{
		Vector3 minPos = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (int i = 0; i < points.Count; i++)
		{
			if (points[i].x > minPos.x)
			{
				minPos = points[i];
			}
			else
			{
				if (Mathf.Abs(points[i].x - minPos.x) < 0.1f)
				{        // И№М№.=.=СНИ№М№ИјЕФDrawLineЙЬЖЈЕФзјБъЕуЬЋгаЮЁ
					if (points[i].z > minPos.z)
					{
						minPos = points[i];
					}
				}
			}
		}
		return minPos;
	}

	/// <summary>
	/// Returns the containing region's raw hallHeight, without the 0.001 scaling. When no region
	/// contains pos it uses the first region, so the list must not be empty in that case.
	/// </summary>
	public static float GetHeightContainPosWithRegion(Vector3 pos)
	{
		CRRegion region = CloseRegionManager.Instance.GetRegionIncludePoint(pos);
		if (region != null)
		{
			return region.hallHeight;
		}
		return CloseRegionManager.Instance.regionList[0].hallHeight;
	}

	/// <summary>
	/// Sets all children layout.
	/// </summary>
	/// <param name="isSetTag">If set to <c>true</c> is set tag.</param>
	private void SetAllChildrenLayout(Transform node, int layout, bool isSetTag = false)
	{
		// GetComponentsInChildren includes node itself but skips inactive children by default, so
		// inactive objects keep their layer. The hallroof tag must be defined in the project's tag
		// settings for the assignment to succeed.
		Transform[] all = node.GetComponentsInChildren<Transform>();
		for (int i = 0; i < all.Length; i++)
		{
			all[i].gameObject.layer = layout;
			if (isSetTag)
			{
				all[i].gameObject.tag = "hallroof";
			}
		}
	}

	/// <summary>
	/// ДДНЈвўЩэ.
	/// </summary>
	private GameObject CreateCollisionBox(Transform parent, Vector3 pos, Vector3 size, string name = "CollisionBox")
	{
		// Creates a collider with no renderer, so it is invisible and ignored by GetMeshBounds.
		// Created under hall3DRoot, it is removed by ClearHall3D with the other children.
		GameObject boxInstance = new GameObject(name);
		boxInstance.AddComponent<BoxCollider>();

		boxInstance.transform.parent = parent;
		boxInstance.transform.localPosition = pos;
		// A default BoxCollider is a unit cube at the object's centre, so the local scale alone
		// sets the box's extents relative to parent.
		boxInstance.transform.localScale = size;

		return boxInstance;
	}
}
