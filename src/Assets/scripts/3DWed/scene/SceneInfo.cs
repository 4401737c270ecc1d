/*
 * Configures the scene from inspector-set values when it starts. If a "BaseScene" object exists
 * and is still empty, a hotel prefab named by hotelName is loaded from Resources and placed under
 * it. The prefab's "anchor" child is then used to tint the color-light particle systems and to
 * show the left and right LED materials. If a "MakeScene" object exists, its beam lights get
 * LightAnimation and LightManger components, and each manager is given a light-tween text asset
 * chosen by name.
 */
using UnityEngine;

public class SceneInfo : MonoBehaviour {

    public string hotelName;
    public string ledMovieName;
    public Material ledLeftImage;
    public Material ledRightImage;
    //light1.2 trusslight
    public Color trussLight1FlareColor;
    public Color trussLight1StartColor;
    public Color trussLight1EndColor;
    //light2.3 trusslight
    public Color trussLight2FlareColor;
    public Color trussLight2StartColor;
    public Color trussLight2EndColor;

    public Color colorLight1Color;
    public Color colorLight2Color;

    public bool ignoreTrussLight;
    public string[] ignoreTables;

    public string trussLightTweenName;
    public string stageUpLightTweenName;
    public string stageDnLightTweenName;

    public TextAsset movePath;

    // Use this for initialization
    void Start () {
        // Only an empty BaseScene gets a hotel, so a root that already holds content is left as it
        // is and the prefab is not instantiated a second time under it.
        GameObject baseRoot = GameObject.Find("BaseScene");
        if (baseRoot && baseRoot.transform.childCount == 0)
        {
            CreateHotel(baseRoot);
        }
        // Light tweens are set up whether or not a hotel was built; a missing MakeScene just skips
        // them.
        GameObject makeRoot = GameObject.Find("MakeScene");
        if (makeRoot)
        {
            SetLightTween(makeRoot);
        }
    }

    /// <summary>
    /// Returns the new hotel root, or null when hotelName is empty or the prefab can't be loaded.
    /// The color and LED steps run only if the instance has a direct child named "anchor".
    /// </summary>
    private GameObject CreateHotel(GameObject baseRoot)
    {
        GameObject hotelRoot = null;
        Transform hotelAnchor = null;
        if (hotelName.Length > 0)
        {
            Debug.Log(">> to create hotel: " + hotelName);
            Object prefabHotel = LoadPrefab("Prefabs/hotel/"+hotelName);
            if (prefabHotel)
            {
                hotelRoot = CreateObject(prefabHotel, Vector3.zero, Quaternion.identity);
                // Setting parent keeps the world position, so the hotel stays at the world origin
                // rather than moving to an offset from the base root.
                hotelRoot.transform.parent = baseRoot.transform;
                hotelAnchor = hotelRoot.transform.Find("anchor");
            }
        }
        if (hotelAnchor)
        {
            //colorlight
            if ((colorLight1Color.a > 0 && colorLight2Color.a > 0))
            {
                // Both colors need alpha above zero. An unassigned Color field has alpha 0, so
                // leaving either one unset keeps the prefab's own particle colors.
                Transform colorlightAnchor = hotelAnchor.Find("colorlightAnchors");
                if (colorlightAnchor)
                {
                    // Indices follow GetComponentsInChildren's hierarchy order. Indices 0, 1, 4
                    // and 5 take colorLight1Color and all others take colorLight2Color, so with
                    // eight systems, 2, 3, 6 and 7 get the second color.
                    ParticleSystem[] pss = colorlightAnchor.GetComponentsInChildren<ParticleSystem>();
                    for (int i = 0; i < pss.Length; i++)
                    {
                        // MainModule is a struct handle onto the live particle system, so
                        // assigning startColor through this copy still changes the system.
                        ParticleSystem.MainModule main = pss[i].main;
                        ParticleSystem.MinMaxGradient mmg = new ParticleSystem.MinMaxGradient();
                        mmg.mode = ParticleSystemGradientMode.Color;
                        if (i == 0 || i == 1 || i == 4 || i == 5)
                        {
                            mmg.color = colorLight1Color;
                        }
                        else
                        {
                            mmg.color = colorLight2Color;
                        }
                        main.startColor = mmg;
                    }
                }
            }
            //led
            Transform ledAnchor = hotelAnchor.Find("ledAnchors");
            // Side 0 is the left LED and side 1 the right. A side whose material is unset is
            // skipped and keeps its prefab state.
            if ( ledAnchor)
            {
                for (int i = 0; i < 2; i++)
                {
                    string anchorName = "leftledAnchor";
                    Material ledImage = ledLeftImage;
                    if (i == 1)
                    {
                        anchorName = "rightledAnchor";
                        ledImage = ledRightImage;
                    }
                    if (ledImage)
                    {
                        Transform anchor = ledAnchor.Find(anchorName + "/prefab_hotel_led_01/mesh_hotel_led_01");
                        if (anchor != null)
                        {
                            Transform videoT = anchor.Find("VideoManager");
                            Transform imageT = anchor.Find("ImageManager");
                            // The video surface is switched off and the image surface switched on
                            // with the side's material, so the LED shows a still image.
                            if (videoT)
                            {
                                videoT.gameObject.SetActive(false);
                            }
                            if (imageT)
                            {
                                imageT.gameObject.SetActive(true);
                                MeshRenderer mr = imageT.gameObject.GetComponent<MeshRenderer>();
                                if (mr)
                                {
                                    mr.material = ledImage;
                                }
                            }
                        }
                    }
                }
                // LED video is not driven here; a movie name only produces a warning.
                if (ledMovieName.Length > 0)
                {
                    Debug.Log("warning -- not support led video");
                }
            }
            else
            {
                Debug.Log("warning -- miss the anchor: ledAnchors");
            }
        }
        return hotelRoot;
    }

    /// <summary>
    /// Each of four slots pairs an anchor under makeRoot with a child name and a tween name. Both
    /// truss slots use trussLightTweenName, while the stage-area up and down lights share
    /// stageareaAnchor but use separate tweens.
    /// </summary>
    void SetLightTween(GameObject makeRoot)
    {
        //trusslight
        string[] namess = {"lefttrusslightAnchor", "righttrusslightAnchor", "stageareaAnchor", "stageareaAnchor" };
        string[] children = { "beamlight", "beamlight", "beamlightup", "beamlightdown" };
        for (int i = 0; i < namess.Length; i++)
        {
            string name = trussLightTweenName;
            if (i == 2)
            {
                name = stageUpLightTweenName;
            }
            else if (i == 3)
            {
                name = stageDnLightTweenName;
            }
            Transform anchor = makeRoot.transform.Find(namess[i]);
            // A slot is skipped when its anchor is missing or has no children, or when its tween
            // name is null or empty. Only the anchor's first child is searched.
            if (anchor != null && anchor.childCount > 0 && name!=null && name.Length > 0)
            {
                Transform lightRoot = anchor.GetChild(0);
                Transform truss = lightRoot.Find(children[i]);
                if (truss)
                {
                    // An existing LightManger anywhere under the light marks it as already
                    // configured, so calling this again adds no duplicate components.
                    if ( !truss.GetComponentInChildren<LightManger>())
                    {
                        if ( !truss.GetComponentInChildren<LightAnimation>())
                        {
                            for (int j = 0; j < truss.childCount; j++)
                            {
                                Transform childT = truss.GetChild(j);
                                //p_beamlight_up_shu_001 -- p_beamlight_up_shu_003
                                if (childT.name.IndexOf("p_beamlight") == 0)
                                {
                                    // Only direct children whose names begin with "p_beamlight"
                                    // get a LightAnimation, and only when none exists yet anywhere
                                    // under the light.
                                    childT.gameObject.AddComponent<LightAnimation>();
                                }
                            }
                        }
                        // The manager is added even when the tween text fails to load;
                        // composeFileTxt is then left unset and a warning is logged.
                        LightManger lightManager = truss.gameObject.AddComponent<LightManger>();
                        TextAsset textAsset = Resources.Load("LightTween/" + name, typeof(TextAsset)) as TextAsset;
                        if (textAsset)
                        {
                            lightManager.composeFileTxt = textAsset;
                        } else
                        {
                            Debug.Log("warning -- can't load resource: "+ name);
                        }
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    /**
     * --------------------------------------------
     * UnTool Below
     * --------------------------------------------
     * */
    private Object LoadPrefab(string resName)
    {
        // Loads a GameObject asset from a Resources path such as "Prefabs/hotel/<name>". Returns
        // null and logs a warning when nothing matches.
        string path = resName;
        Object prefab = Resources.Load(path, typeof(GameObject));
        if (prefab == null)
        {
            Debug.Log("warning -- can't find prefab: " + resName);
        }
        return prefab;
    }

    /// <summary>
    /// Instantiates the prefab at the given pose, and returns null for a null prefab. Scale is
    /// applied only when useScale is true, and its default is the zero vector, so callers enabling
    /// useScale should also pass a scale.
    /// </summary>
    private GameObject CreateObject(Object prefab, Vector3 pos, Quaternion rotate, bool useScale = false, Vector3 scale=default(Vector3)) {
        GameObject label = null;
        if (prefab != null)
        {
            label = Instantiate(prefab, pos, rotate) as GameObject;
            if (useScale && label!=null)
            {
                label.transform.localScale = scale;
            }
        }
        return label;
    }
}
