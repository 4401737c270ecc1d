/*
 * Colors beam lights in two alternating sets: SetColor stores one set's colors and pushes them to
 * every other light-prefixed child's BeamLightManage.
 */
using UnityEngine;

//光环组合：子节点 light-* 的光环分成两组颜色，依次交替（第1、3、5…个为第一组，第2、4、6…个为第二组）
public class BeamLightGroup : MonoBehaviour
{
	//两组的代表颜色（镜头光晕颜色），用于匹配颜色选择项
	public Color color1 = Color.white;
	public Color color2 = Color.white;

	public Color color1LenFare = Color.white;
	public Color color1ParticleStart = Color.white;
	public Color color1ParticleEnd = Color.white;
	public Color color2LenFare = Color.white;
	public Color color2ParticleStart = Color.white;
	public Color color2ParticleEnd = Color.white;

	//设置一组光环的颜色
	public void SetColor(Color lensFlare, Color particleStart, Color particleEnd, bool firstGroup)
	{
		if (firstGroup)
		{
			color1 = lensFlare;
			color1LenFare = lensFlare;
			color1ParticleStart = particleStart;
			color1ParticleEnd = particleEnd;
		}
		else
		{
			color2 = lensFlare;
			color2LenFare = lensFlare;
			color2ParticleStart = particleStart;
			color2ParticleEnd = particleEnd;
		}

		int lightIndex = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			// Only children whose names start with light- are counted, so other nodes don't shift
			// the alternation.
			if (child.name.IndexOf("light-") != 0)
			{
				continue;
			}
			// Even indices form the first set: with children light-a, base, light-b, light-c,
			// light-a and light-c are first and light-b second; a child without the component
			// still advances the count.
			if ((lightIndex % 2 == 0) == firstGroup)
			{
				BeamLightManage beamLight = child.GetComponent<BeamLightManage>();
				if (beamLight != null)
				{
					beamLight.LenFareColor = lensFlare;
					beamLight.ParticleStartColor = particleStart;
					beamLight.ParticleEndColor = particleEnd;
				}
			}
			lightIndex++;
		}
	}
}
