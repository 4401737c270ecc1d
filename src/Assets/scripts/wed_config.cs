/*
 * Plain data holders for a scene configuration. WedConfig groups material overrides, the player's
 * start position and rotation, ambient colors, light rotation settings, on and off music entries,
 * bloom and fog options. Material, color and float entries carry separate on and off values. Every
 * WedConfig field is created with its owner, so a new WedConfig has no null fields.
 */
using System.Collections;
using UnityEngine;

namespace Wed3D
{
	public class FloatProperty
	{
		public string name;
		public float value_on;
		public float value_off;
	}

	public class ColorProperty
	{
		public string name;
		public Color color_on;
		public Color color_off;
	}

	public class MatProperty
	{
		public string name;
		public Material m_mat;
		public ArrayList colorList = new ArrayList();
		public ArrayList floatList = new ArrayList();
	}

	public class PlayerProperty
	{
		public Vector3 pos;
		public Vector3 rot;
	}

	public class RenderProperty
	{
		public ColorProperty ambientSkyColor = new ColorProperty();
		public ColorProperty ambientEquatorColor = new ColorProperty();
		public ColorProperty ambientGroundColor = new ColorProperty();
	}

	public class lightProperty{
		public float rotateIntensityMin;
		public float rotateIntensityMax;
		public float rotateSpeed;
		public Color color_max;

		/// <summary>
		/// Defaults: rotation intensity from 0.4 to 1.2, rotation speed 5, maximum color white.
		/// </summary>
		public lightProperty(){
			rotateIntensityMin = 0.4f;
			rotateIntensityMax = 1.2f;
			rotateSpeed = 5f;
			color_max = Color.white;
		}
	}

	public class AudioProperty
	{
		public bool disable;
		public string name=string.Empty;
	}

	public class BloomOptProperty
	{
		public bool enable;
		public float threshold = 0.25f;
		public float intensity = 0.75f;
		public float blurSize = 1f;
		public int blurIterations = 1;
	}

	public class FogProperty
	{
		public bool enable;
		public Color fogColor;
		/// <summary>
		/// Fog mode is kept as text; fogStart defaults to 0, fogEnd to 300 and fogDensity to 0.01.
		/// </summary>
		public string fogMode=string.Empty;
		public float fogDensity = 0.01f;
		public int fogStart;
		public int fogEnd = 300;
	}

	public class WedConfig
	{
		public ArrayList matList = new ArrayList();
		public PlayerProperty playerProperty = new PlayerProperty();
		public RenderProperty renderProperty = new RenderProperty();
	    public lightProperty lightProperty = new lightProperty();
		public AudioProperty musicLighton = new AudioProperty();
		public AudioProperty musicLightoff = new AudioProperty();

		public BloomOptProperty fxBloomOpt = new BloomOptProperty();
		public FogProperty fogProperty = new FogProperty();
	}
}
