// The hall scenes that the halls' asset bundles name (SceneObject.LoadFromFile loads the first one additively):
// what the code finds in a hall scene by name or tag, in plain form with no art. The area anchors under
// MakeScene (WeddingAreaCase/WeddingAreaThing.SetAreaAnchorFromNode), the lighton and lightoff groups with
// their hall_light and corrider_light, the cooklight, the hall roof and the printbox (SceneObject.InitData),
// and the scene's own (lights-on) lightmaps that LightmapSet swaps for the _lmd bundle's. The hall's floor, walls and
// roof (its ceiling) carry box colliders on the hall layer (as Hall3D's parts inside a hall), which a thing's drop,
// the sorption and the measuring lines hit.
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds each hall scene in plain form, with empty objects, colliders and lights under the names
/// and tags the rest of the code looks up.
/// </summary>
public static class HallScene
{
    // area anchor name -> position, rotation about y (the stage faces the hall; the guest tables beside the first are its clones)
    static readonly string[] Anchors =
    {
        "hallAnchor 0 0 0",
        "stageareaAnchor 0 10 180",
        "trusslightAnchor 0 10 180",
        "maintableAnchor 0 5 0",
        "guesttableAnchor -4 0 0",
        "guesttable1 4 0 0",
        "guesttable2 -4 -5 0",
        "guesttable3 4 -5 0",
        "welcomeareaAnchor 0 -12 0",
        "signareaAnchor 4 -12 0",
        "foodareaAnchor -4 -12 0",
    };

    // the hall's shell, 20 m wide, 30 m long and 6 m high around the anchors: name, centre, size (m)
    static readonly string[] Shell =
    {
        "floor 0 -0.5 -1 20 1 30",
        "wall_left -10.5 3 -1 1 6 30",
        "wall_right 10.5 3 -1 1 6 30",
        "wall_front 0 3 14.5 20 6 1",
        "wall_back 0 3 -16.5 20 6 1",
        "roof 0 6.5 -1 20 1 30",
    };

    public static void Register()
    {
        // the default hall (StreamingAssets/console02.unity3d), the store's hall 11, and the layout halls' diyhotel,
        // whose areas come from the 2D plan
        EngineHost.RegisterScene("console02", SetUp);
        EngineHost.RegisterScene("hotel_01", SetUp);
        EngineHost.RegisterScene("diyhotel", Lights);
    }

    static void SetUp()
    {
        // Every area anchor is a child of MakeScene, which is where the area anchors are looked
        // up.
        GameObject make = new GameObject("MakeScene");
        foreach (string line in Anchors)
        {
            // Fields are name, x, z and rotation about y; anchors always sit at y 0. For example,
            // "stageareaAnchor 0 10 180" gives position (0, 0, 10), turned 180° to face the hall.
            string[] w = line.Split(' ');
            Transform anchor = new GameObject(w[0]).transform;
            anchor.SetParent(make.transform, false);
            anchor.position = new Vector3(float.Parse(w[1]), 0f, float.Parse(w[2]));
            anchor.rotation = Quaternion.Euler(0f, float.Parse(w[3]), 0f);
        }
        foreach (string line in Shell)
        {
            // Fields are name, centre x y z, then box size x y z. For example, the floor is
            // centred at (0, -0.5, -1) with size 20×1×30, so its top is at y 0 and it spans z from
            // -16 to 14.
            string[] w = line.Split(' ');
            GameObject part = new GameObject(w[0]);
            part.layer = MyGlobal.Layer_Hall;
            part.transform.position = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture));
            part.AddComponent<BoxCollider>().size = new Vector3(float.Parse(w[4]), float.Parse(w[5]), float.Parse(w[6]));
            // Only the roof carries the hallroof tag.
            if (w[0] == "roof") part.tag = "hallroof";
        }
        new GameObject("printbox");
        // The diyhotel scene gets only the lights, because its areas come from the plan.
        Lights();
    }

    static void Lights()
    {
        // Each group's tag equals its name, and both groups hold both a hall_light and a
        // corrider_light.
        foreach (string group in new[] { "lighton", "lightoff" })
        {
            GameObject go = new GameObject(group);
            go.tag = group;
            foreach (string name in new[] { "hall_light", "corrider_light" })
            {
                GameObject l = new GameObject(name);
                l.transform.SetParent(go.transform, false);
                l.AddComponent<Light>().type = LightType.Directional;
            }
        }
        // the cookie (gobo) light over the hall, on only while the light animation runs with lights off
        GameObject cookie = new GameObject("cookielight");
        cookie.tag = "cooklight";
        cookie.transform.position = new Vector3(0f, 8f, 0f);
        Light light = cookie.AddComponent<Light>();
        light.type = LightType.Spot;
        light.cookie = new Texture2D(4, 4) { name = "cookie" };
        // The cookie light starts switched off.
        light.enabled = false;
        // This replaces the scene's lightmaps with a single lights-on set whose textures are named
        // by the set.
        LightmapSettings.lightmaps = new[] { new LightmapData { lightmapColor = new Texture2D(4, 4) { name = "Lightmap-0_comp_light" }, lightmapDir = new Texture2D(4, 4) { name = "Lightmap-0_comp_dir" } } };
    }
}
