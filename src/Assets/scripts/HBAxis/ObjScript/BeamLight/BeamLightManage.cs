/*
 * Wraps a moving-head beam light prefab. InitParts finds the holder, tube, lens flare, particle
 * system and glow renderer once, on first use, and reads their current angles and colors. Each
 * setter runs InitParts first, caches the value, and writes it to the part when that part was
 * found, so missing parts are skipped.
 */
using UnityEngine;

//光环（摇头灯）物件：灯柄的Y轴角度、灯管的X轴角度、镜头光晕和光线粒子的颜色、开关
public class BeamLightManage : MonoBehaviour
{
	//灯柄、灯管
	private Transform handlerTrans;
	private Transform tuberTrans;

	//镜头光晕、光线粒子、出射光圆锥
	private LensFlare lensFlare;
	private ParticleSystem particle;
	private Renderer rayRender;

	private bool isInit;
	private bool lightEnable = true;
	private float handlerAngle;
	private float tuberAngle;
	private Color lenFareColor = Color.white;
	private Color particleStartColor = Color.white;
	private Color particleEndColor = Color.white;

	//查找灯的各个部件（预制体中的节点名字）
	private void InitParts()
	{
		if (isInit)
		{
			return;
		}
		isInit = true;

		handlerTrans = FindChild(transform, "spotlightHodler");
		// The tube is searched only under the holder.
		tuberTrans = handlerTrans != null ? FindChild(handlerTrans, "spotlightTube") : null;
		if (handlerTrans != null)
		{
			handlerAngle = handlerTrans.localEulerAngles.y;
		}
		if (tuberTrans != null)
		{
			// Euler x is reported in 0 to 360; values above 180 map to negative, so 350 becomes
			// -10.
			tuberAngle = tuberTrans.localEulerAngles.x > 180 ? tuberTrans.localEulerAngles.x - 360 : tuberTrans.localEulerAngles.x;
		}

		lensFlare = GetComponentInChildren<LensFlare>(true);
		if (lensFlare != null)
		{
			lenFareColor = lensFlare.color;
		}
		particle = GetComponentInChildren<ParticleSystem>(true);
		if (particle != null)
		{
			// Start and end colors come from the two ends of the start color range.
			particleStartColor = particle.main.startColor.colorMin;
			particleEndColor = particle.main.startColor.colorMax;
		}
		Transform rayTrans = FindChild(transform, "mesh_fx_glow");
		rayRender = rayTrans != null ? rayTrans.GetComponent<Renderer>() : null;
	}

	//按名字前缀在所有子节点中查找
	private static Transform FindChild(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			// Prefix match, depth first: a node is tested before its children, and the first hit
			// in child order wins.
			if (child.name.IndexOf(name) == 0)
			{
				return child;
			}
			Transform found = FindChild(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	//灯的开关
	public bool LightEnable
	{
		get { return lightEnable; }
		set
		{
			InitParts();
			lightEnable = value;
			// Includes inactive children, so lights under hidden nodes are toggled too.
			foreach (Light light in GetComponentsInChildren<Light>(true))
			{
				light.enabled = value;
			}
			if (lensFlare != null)
			{
				lensFlare.enabled = value;
			}
			if (particle != null)
			{
				// Disabling emission stops new particles; the module copy still writes through to
				// the particle system.
				ParticleSystem.EmissionModule emission = particle.emission;
				emission.enabled = value;
			}
			if (rayRender != null)
			{
				rayRender.enabled = value;
			}
		}
	}

	//灯柄的Y轴角度
	public float LightHandlerAngle
	{
		get { InitParts(); return handlerAngle; }
		set
		{
			InitParts();
			handlerAngle = value;
			if (handlerTrans != null)
			{
				Vector3 angles = handlerTrans.localEulerAngles;
				handlerTrans.localEulerAngles = new Vector3(angles.x, value, angles.z);
			}
		}
	}

	//灯管的X轴角度
	public float LightTuberAngle
	{
		get { InitParts(); return tuberAngle; }
		set
		{
			InitParts();
			tuberAngle = value;
			if (tuberTrans != null)
			{
				Vector3 angles = tuberTrans.localEulerAngles;
				tuberTrans.localEulerAngles = new Vector3(value, angles.y, angles.z);
			}
		}
	}

	//镜头光晕颜色
	public Color LenFareColor
	{
		get { InitParts(); return lenFareColor; }
		set
		{
			InitParts();
			lenFareColor = value;
			if (lensFlare != null)
			{
				lensFlare.color = value;
			}
		}
	}

	//光线粒子的开始颜色
	public Color ParticleStartColor
	{
		get { InitParts(); return particleStartColor; }
		set
		{
			InitParts();
			particleStartColor = value;
			SetParticleColor();
		}
	}

	//光线粒子的结束颜色
	public Color ParticleEndColor
	{
		get { InitParts(); return particleEndColor; }
		set
		{
			InitParts();
			particleEndColor = value;
			SetParticleColor();
		}
	}

	//出射光的颜色
	public Color LightLoadColor
	{
		set
		{
			InitParts();
			if (rayRender != null)
			{
				// Renderer.material gives this renderer its own material instance, so other
				// objects sharing the material are unaffected.
				rayRender.material.SetColor("_TintColor", value);
			}
		}
	}

	private void SetParticleColor()
	{
		if (particle != null)
		{
			ParticleSystem.MainModule main = particle.main;
			// Two colors make a random-between-two-colors start color, matching how InitParts
			// reads them back.
			main.startColor = new ParticleSystem.MinMaxGradient(particleStartColor, particleEndColor);
		}
	}
}
