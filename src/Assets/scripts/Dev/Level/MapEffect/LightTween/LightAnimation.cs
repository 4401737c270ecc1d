/*
 * Drives a stage light made of a holder, a tube, a lens flare, a glow particle system and two
 * materials, by turning an array of clip descriptions into one DOTween sequence. Awake finds the
 * child objects by fixed paths and records the rest angles and the flare brightness. PlayTween
 * must run before the pause, play and restart methods, since they act on the sequence it stores.
 * Rotation clips become tweens placed at their start times, while color and intensity clips become
 * callbacks that change the flare, ray shader, particles and rotate component only when
 * isEnableColor is set. The static loader builds clip lists from an XML resource.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class LightAnimation : MonoBehaviour {

    /// <summary>
    /// One clip of the timeline. Which value fields matter depends on TweenType: RotateAngle for
    /// the two rotations, ChangeColor for LightColor and LightInstensity for LightIntensity.
    /// </summary>
    [System.Serializable]
    public class LightItemTween
    {
        public TweenComponent TweenType = TweenComponent.TubeXRotate;
        public float RotateAngle;

        public Color ChangeColor = Color.white;
        public float TweenDuration = 1f;

        public float TweenStartTime;

        public Ease EaseType = Ease.InOutSine;

        [SerializeField]
        [Range(0f, 1f)]
        public float LightInstensity;

        [SerializeField]
        [Range(0f, 0.4f)]
        public float DelayRange;
    }

    /// <summary>
    /// Chooses the part a clip drives; PlayTween and the XML loader both switch on it.
    /// </summary>
    public enum TweenComponent
    {
        HodlerYRotate,
        TubeXRotate,
        LightColor,
        LightIntensity
    }

    /// <summary>
    /// PlayTween reads the first lightTweenClipsLength entries by index, so the array must hold at
    /// least that many.
    /// </summary>
    public LightItemTween[] lightTweenClips;

    [Tooltip("静止时灯座的Y轴角度")]
    [SerializeField]
    public float HolderYOrigAngle;
    [Tooltip("静止时灯筒的X轴角度")]
    [SerializeField]
    public float TubeXOrigAngle;

    [Tooltip("光晕的初始颜色")]
    [SerializeField]
    public Color LampLenFlareColor;
    
    [Tooltip("灯光粒子的初始颜色")]
    [SerializeField]
    public Color BeamOrigColor = Color.white;
    [Tooltip("灯光粒子的结束颜色")]
    [SerializeField]
    public Color BeamEndColor = Color.white;

    /// <summary>
    /// Gates every flare color and intensity change, in Awake, InitState and both PlayTween
    /// callback kinds; rotation clips run regardless.
    /// </summary>
    public bool isEnableColor;

    /// <summary>
    /// Null until PlayTween runs, so the stop, play and restart methods need PlayTween called
    /// first.
    /// </summary>
    public Sequence seqItem;

    public Transform lampHodlerTrans; //灯座

    Transform lampTubeTrans; //灯筒

    ParticleSystem lightParticle; //光粒子控制

    Material HeadOfLampMater;

    LensFlare LampLenFlare; //镜头光晕控制

    /// <summary>
    /// Kept so CallRayShader can restore the brightness after a zero-intensity clip has set it to
    /// 0.
    /// </summary>
    float LampLenFlareBrightness;

    Material RayOfLampMaterial; //出射光圆锥控制

    void Awake()
    {
        // Paths are relative to this transform; if a child is missing, Find returns null and the
        // following access throws.
        lampHodlerTrans = transform.Find("spotlightHodler");
        HolderYOrigAngle = lampHodlerTrans.localRotation.eulerAngles.y;
        lampTubeTrans = transform.Find("spotlightHodler/spotlightTube");
        TubeXOrigAngle = lampTubeTrans.localRotation.eulerAngles.x;

   
        lightParticle = transform.Find("spotlightHodler/spotlightTube/spotlight02/spotlight/Particle_glow").GetComponent<ParticleSystem>();

        LampLenFlare = transform.Find("spotlightHodler/spotlightTube/spotlight02/flare").GetComponent<LensFlare>();
        LampLenFlareBrightness = LampLenFlare.brightness;
        if (isEnableColor)
        {
            LampLenFlare.color = LampLenFlareColor;
        }

        // Renderer.material gives this renderer its own material instance, so later _Aillum and
        // _TintColor changes affect only this light.
        HeadOfLampMater = transform.Find("spotlightHodler/spotlightTube/spotlight02/ceiling_light02").GetComponent<Renderer>().material;
        RayOfLampMaterial = transform.Find("spotlightHodler/spotlightTube/spotlight02/spotlight/mesh_fx_glow_01_4m").GetComponent<Renderer>().material;
    }

    void Start()
    {
    }

    //归位状态
    public void InitState(float time)
    {
        // Tweens back to rest over time seconds; the holder's X and Z and the tube's Y and Z are
        // driven to 0.
        lampHodlerTrans.DOLocalRotate(new Vector3(0, HolderYOrigAngle, 0), time);
        lampTubeTrans.DOLocalRotate(new Vector3(TubeXOrigAngle, 0, 0), time);
        if (isEnableColor)
        {
            DOTween.To(() => LampLenFlare.color, x => LampLenFlare.color = x, LampLenFlareColor, time);
        }
    }

    public void StopCurrentTween()
    {
        seqItem.Pause();
    }

    public void PlayCurrentTween()
    {
        seqItem.Play();
    }

    public void RestartCurrentTween()
    {
        seqItem.Restart();
    }

    //根据Xml防脚本生成时间轴
    public void PlayTween(bool pause,int loop ,int lightTweenClipsLength)
    {
        // Each call builds a fresh sequence and replaces the stored one; pausing right away keeps
        // it waiting for PlayCurrentTween instead of starting on its own.
        seqItem = DOTween.Sequence();
        if (pause)
        {
            seqItem.Pause();
        }
       
        // Insert uses absolute times, so clip order does not matter and clips may overlap: a tube
        // rotation at 0 lasting 2 seconds and a color clip at 1 run together.
        for (int i = 0; i < lightTweenClipsLength; i++)
        {
            switch (lightTweenClips[i].TweenType)
            {
                case TweenComponent.HodlerYRotate:
                    seqItem.Insert(lightTweenClips[i].TweenStartTime, lampHodlerTrans.DOLocalRotate(new Vector3(0, lightTweenClips[i].RotateAngle, 0), lightTweenClips[i].TweenDuration).SetEase(lightTweenClips[i].EaseType));
                    break;
                case TweenComponent.TubeXRotate:
                    seqItem.Insert(lightTweenClips[i].TweenStartTime, lampTubeTrans.DOLocalRotate(new Vector3(lightTweenClips[i].RotateAngle, 0, 0), lightTweenClips[i].TweenDuration).SetEase(lightTweenClips[i].EaseType));
                    break;
                case TweenComponent.LightColor:
                    // Copied into locals so each callback keeps its own clip's values; despite its
                    // name, startTime holds the duration, so a clip with TweenDuration 3 fades the
                    // flare over 3 seconds.
                    Color tempColor = lightTweenClips[i].ChangeColor;
                    float startTime = lightTweenClips[i].TweenDuration;
                    // The callback fires at the start time, but the color tween it starts is
                    // separate from seqItem, so pausing the sequence does not stop a fade already
                    // running.
                    seqItem.InsertCallback(lightTweenClips[i].TweenStartTime, () =>
                    {
                        if (isEnableColor)
                        {
							CallBeamColor(tempColor, startTime);
						}
                    
                    });
                    break;
                case TweenComponent.LightIntensity:
                    float tempInstensity = lightTweenClips[i].LightInstensity;
                    seqItem.InsertCallback(lightTweenClips[i].TweenStartTime, () =>
                    {
                        if (isEnableColor)
                        {
						
							CallRayShader(tempInstensity);
						}
                        
                    });
                    break;
                default:
                    Debug.LogError("Not Value of Light'Enum");
                    break;
            }
        }

        // Zero or positive counts pass through unchanged; any negative value becomes -1, which
        // DOTween treats as looping forever.
        if(loop >= 0)
        {
            seqItem.SetLoops(loop);
        }
        else
        {
            seqItem.SetLoops(-1);
        }
    }
    /// <summary>
    /// Tweens the flare to the clip's RGB with alpha forced to 0; ChangeColor (1, 0.5, 0, 1) over 2
    /// seconds ends at (1, 0.5, 0, 0).
    /// </summary>
    void CallBeamColor(Color startColor, float time)
    {
        DOTween.To(() => LampLenFlare.color, x => LampLenFlare.color = x, new Color(startColor.r, startColor.g, startColor.b, 0), time);
    }

    /// <summary>
    /// The intensity sets the head shader's _Aillum at ten times its value (0.4 gives 4) and the
    /// ray tint alpha at the value itself. Exactly 0 switches the light off; any other value, even
    /// 0.01, counts as on.
    /// </summary>
    void CallRayShader(float instensity)
    {
        HeadOfLampMater.SetFloat("_Aillum", instensity * 10);
		if (instensity == 0)
		{
			// The tube must carry a rotate component; otherwise GetComponent returns null and this
			// line throws.
			lampTubeTrans.GetComponent<rotate>().enabled = false;
			lightParticle.gameObject.SetActive(false);
			LampLenFlare.brightness = instensity;
            } else
            {
			// Restores the brightness recorded in Awake and re-enables whatever a previous zero
			// clip switched off.
			LampLenFlare.brightness = LampLenFlareBrightness;
			if (!lampTubeTrans.GetComponent<rotate>().enabled)
			{
				lampTubeTrans.GetComponent<rotate>().enabled = true;
			}
			if (!lightParticle.gameObject.activeSelf)
			{
				lightParticle.gameObject.SetActive(true);
			}
		}
		// Keeps the tint's current RGB and replaces only its alpha with the intensity.
		Color newColor = new Color(RayOfLampMaterial.GetColor("_TintColor").r, RayOfLampMaterial.GetColor("_TintColor").g, RayOfLampMaterial.GetColor("_TintColor").b, instensity);
        RayOfLampMaterial.SetColor("_TintColor", newColor);
    }


    void Update()
    {
        
    }

    /// <summary>
    /// Loads Resources/LightTween/&lt;xmlName&gt; as text, expecting a TweenClips root whose Clips
    /// children each become one entry, in document order. Unknown child names are skipped and
    /// absent fields keep their defaults; a missing asset logs a warning and returns an empty list.
    /// </summary>
    public static List<LightItemTween> LoadLightTweenFromXml(string xmlName)
    {
        Debug.Log("-- to load light tween from xml: " + xmlName);
        List<LightItemTween> tmpLightTweenList = new List<LightItemTween>();

        //path
        string path = "LightTween/" + xmlName;

        TextAsset levelXmlText = (TextAsset)Resources.Load(path, typeof(TextAsset));

        if (levelXmlText != null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external entities and DTD references in the text are not fetched.
            xmlDoc.XmlResolver = null;

            xmlDoc.LoadXml(levelXmlText.text);

            // The root must be named TweenClips or SelectSingleNode returns null and this throws;
            // every child must be an element, since the loop casts each node to XmlElement.
            XmlNodeList xmlList = xmlDoc.SelectSingleNode("TweenClips").ChildNodes;
            
            foreach (XmlElement tweenItemsNode in xmlList)
            {
                if (tweenItemsNode.Name == "Clips")
                {
                    LightItemTween newLightTween = new LightItemTween();
                    XmlNodeList facResList = tweenItemsNode.ChildNodes;
                    foreach (XmlElement tweenItemNode in facResList)
                    {
                        //tweenType
                        if (tweenItemNode.Name == "TweenType")
                        {
                            // Text that matches no case leaves the default TubeXRotate.
                            switch (tweenItemNode.InnerText)
                            {
                                case "HodlerYRotate":
                                    newLightTween.TweenType = TweenComponent.HodlerYRotate;
                                    break;
                                case "TubeXRotate":
                                    newLightTween.TweenType = TweenComponent.TubeXRotate;
                                    break;
                                case "LightColor":
                                    newLightTween.TweenType = TweenComponent.LightColor;
                                    break;
                                case "LightIntensity":
                                    newLightTween.TweenType = TweenComponent.LightIntensity;
                                    break;
                            }
                        }
                        else if (tweenItemNode.Name == "ChangeColor")
                        {
                            // Channels left out stay 0, so a color given without an a element gets
                            // alpha 0.
                            float r = 0, g = 0, b = 0, a = 0;
                            foreach (XmlElement colorNode in tweenItemNode.ChildNodes)
                            {
                                switch (colorNode.Name)
                                {
                                    case "r":
                                        // Invariant culture makes "0.5" parse the same in every
                                        // locale; text that is not a number throws
                                        // FormatException.
                                        r = float.Parse(colorNode.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    case "g":
                                        g = float.Parse(colorNode.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    case "b":
                                        b = float.Parse(colorNode.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                    case "a":
                                        a = float.Parse(colorNode.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                }
                            }
                            newLightTween.ChangeColor = new Color(r, g, b, a);
                        }
                        else if (tweenItemNode.Name == "RotateAngle")
                        {
                            newLightTween.RotateAngle = float.Parse(tweenItemNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        else if (tweenItemNode.Name == "LightInstensity")
                        {
                            newLightTween.LightInstensity = float.Parse(tweenItemNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        //tweenStartTime
                        else if (tweenItemNode.Name == "TweenStartTime")
                        {
                            newLightTween.TweenStartTime = float.Parse(tweenItemNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        //tweenDuration
                        else if (tweenItemNode.Name == "TweenDuration")
                        {
                            newLightTween.TweenDuration = float.Parse(tweenItemNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        //easeType
                        else if (tweenItemNode.Name == "EaseType")
                        {
                            // Any value is forced to InOutSine; one that differs only logs an
                            // error first.
                            if(tweenItemNode.InnerText != "InOutSine")
                            {
                                Debug.LogError("Please EaseType is Ease.InOutSine");
                            }
                            newLightTween.EaseType = Ease.InOutSine;
                        }
                        else if(tweenItemNode.Name == "DelayRange")
                        {
                            newLightTween.DelayRange = float.Parse(tweenItemNode.InnerText, CultureInfo.InvariantCulture);
                        }
                    }
                    tmpLightTweenList.Add(newLightTween);
                }
            }
        }
        else
        {
            Debug.LogWarning("xml file missed: " + xmlName);
        }
        return tmpLightTweenList;
    }
}
