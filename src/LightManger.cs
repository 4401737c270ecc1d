/*
 * Drives every LightAnimation under this object through a chain of light-show segments listed in a
 * compose XML file. Start parses that file into lightTweenList and loads each segment's clips. It
 * gives every light a clip array as long as the longest segment, then PlayAllTween builds one
 * paused DOTween Sequence. For each segment, a pattern method picked by its Trail name rewrites
 * each light's clips with light-specific angles or delays, and has the light build its own
 * sequence through PlayTween. That sequence is inserted at the segment's start time, and the next
 * segment starts at the total duration so far, so segments play end to end. The play and stop
 * handlers then restart or pause that sequence.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using DG.Tweening;

// 灯效动画管理
public class LightManger : MonoBehaviour {
	// 分段信息
	private class LightTweenInfo
	{
		/// <summary>
		/// Passed to LightAnimation.LoadLightTweenFromXml to load this segment's clips.
		/// </summary>
		public string xmlName = null;
		/// <summary>
		/// Selects the pattern method in PlayAllTween; a name with no matching case skips the
		/// segment.
		/// </summary>
		public string trailName = null;
		/// <summary>
		/// Passed to each light's PlayTween; stays 1 when the compose entry has no LoopNum.
		/// </summary>
		public int loopNum = 1;
		public List<LightAnimation.LightItemTween> lightTween = new List<LightAnimation.LightItemTween>();
	}
	// 灯效动画脚本
	private LightAnimation[] lightArry;
	// 读取合成后的xml文件
	[SerializeField,Tooltip("读取合成后的xml文件")]
	public TextAsset composeFileTxt;
	// 片段动画条数
	private int maxTweenCount;
	// 动画序列
	private Sequence seqPlayAllTween;
	// 混合动画循环次数
	[SerializeField,Tooltip("混合轨迹动画循环次数(-1无限循环)")]
	private int blendLoopNum = -1;
	// 片段信息列表
	List<LightTweenInfo> lightTweenList = new List<LightTweenInfo>();
	/// <summary>
	/// Collects LightAnimation components on this object and its children. Their order in this
	/// array is the light index i that the pattern methods use for staggering and mirroring.
	/// </summary>
	void Awake()
	{
		// 获取残片脚本
		lightArry = transform.GetComponentsInChildren<LightAnimation>();
	}
	// Use this for initialization
	void Start () {
		// 计算各片段动画条数
		LoadComposeXml();
		// Must follow LoadComposeXml, which fills lightTweenList, and must run before the loop
		// below, which needs maxTweenCount.
		LoadXml();
		for (int i = 0; i < lightArry.Length; i++)
		{
			// 赋值片段动画数量
			lightArry[i].GetComponent<LightAnimation>().lightTweenClips = new LightAnimation.LightItemTween[maxTweenCount];
			// 赋值动画
			for(int j = 0;j < maxTweenCount;j++)
			{
				// These clip objects are reused by every segment: each pattern method overwrites
				// them in place before calling PlayTween.
				lightArry[i].GetComponent<LightAnimation>().lightTweenClips[j] = new LightAnimation.LightItemTween();
			}
		}
		// 播放各片段动画
		PlayAllTween(blendLoopNum);
	}
	/// <summary>
	///  加载动画文件
	/// </summary>
	void LoadXml()
	{
		if(lightTweenList.Count > 0)
		{
			for(int i = 0;i < lightTweenList.Count;i++)
			{
				LightTweenInfo lti = lightTweenList[i];
				List<LightAnimation.LightItemTween> loadedTweens = LightAnimation.LoadLightTweenFromXml(lti.xmlName);
				if(loadedTweens.Count>maxTweenCount)
				{
					// maxTweenCount ends as the largest clip count of any segment. Every light's
					// clip array gets this length, so the index j used by the pattern methods
					// stays in range.
					maxTweenCount = loadedTweens.Count;
				}
				lti.lightTween = loadedTweens;
			}
		}
	}
	/// <summary>
	/// 初始化灯效亮度游戏开始展示用
	/// </summary>
	void InitLightState()
	{
		// Skipped when no segment loaded any clips.
		if(maxTweenCount>0)
		{
			for (int i = 0; i < lightArry.Length; i++)
			{
				lightArry[i].GetComponent<LightAnimation>().InitState(1f);
			}
		}
	}
	/// <summary>
	///  加载动画合成文件
	/// </summary>
	void LoadComposeXml()
	{
		if(composeFileTxt == null)
		{
			return;
		}
		Debug.Log("== to load light compose xml: " + composeFileTxt.name);
		XmlDocument xmlDoce = new XmlDocument();
		// A null resolver keeps the parser from fetching external DTDs or entities referenced by
		// the file.
		xmlDoce.XmlResolver = null;
		xmlDoce.LoadXml(composeFileTxt.text);
		// Expects a LightTween root whose TweenInfo children hold name, Trail and LoopNum
		// elements; other element names are ignored.
		XmlNode root = xmlDoce.SelectSingleNode("LightTween");
		foreach(XmlElement xe1 in root) {
			if(xe1.Name == "TweenInfo")
			{
				LightTweenInfo lti = new LightTweenInfo();
				foreach(XmlElement xe2 in xe1)
				{
					if(xe2.Name == "name")
					{
						lti.xmlName = xe2.InnerText;
					}
					else if(xe2.Name == "Trail")
					{
						lti.trailName = xe2.InnerText;
					}
					else if(xe2.Name == "LoopNum")
					{
						// int.Parse throws on a value that is not a whole number, which ends the
						// load.
						lti.loopNum = int.Parse(xe2.InnerText);
					}
				}
				lightTweenList.Add(lti);
			}
		}
	}
	/// <summary>
	/// 播放片段动画
	/// </summary>
	public void PlayAllTween(int allloop)
	{
		if(lightTweenList.Count>0)
		{
			// Built paused, so nothing plays until OnPlayClick.
			seqPlayAllTween = DOTween.Sequence().Pause();
			Debug.Log("light tween nums: " + lightTweenList.Count);
			float startTime = 0;
			for(int i = 0;i < lightTweenList.Count;i++)
			{
				LightTweenInfo lti = lightTweenList[i];
				switch(lti.trailName)
				{
				case "Curve": // 曲线（图形起点与方向相同，灯会从一边到天空再到另一边结束）
					if(startTime == 0)
					{
						TrailTween(i,ref seqPlayAllTween,0,lti.loopNum);
					}else
					{
						TrailTween(i,ref seqPlayAllTween,startTime,lti.loopNum);
					}
					// The duration so far becomes the next segment's start, so a first segment
					// lasting 4 seconds makes the second begin at 4.
					startTime = seqPlayAllTween.Duration();
					break;
				case "Across": // 穿插（图形交叉）
					if(startTime == 0)
					{
						AcrossTween(i,ref seqPlayAllTween,0,lti.loopNum);
					}else
					{
						AcrossTween(i,ref seqPlayAllTween,startTime,lti.loopNum);
					}
					startTime = seqPlayAllTween.Duration();
					break;
				case "DualLightAcross": // 双灯效果
					if(startTime == 0)
					{
						DualLightAcrossTween(i,ref seqPlayAllTween,0,lti.loopNum);
					}else
					{
						DualLightAcrossTween(i,ref seqPlayAllTween,startTime,lti.loopNum);
					}
					startTime = seqPlayAllTween.Duration();
					break;
				case "FourLightTween": // 四灯效果
					if(startTime == 0)
					{
						FourLightTween(i,ref seqPlayAllTween,0,lti.loopNum);
					}else
					{
						FourLightTween(i,ref seqPlayAllTween,startTime,lti.loopNum);
					} 
					startTime = seqPlayAllTween.Duration();
					break;
				// Unknown trails add nothing and leave startTime unchanged.
				default:
					break;
				}
			}
		}
		// Applies to the whole chain of segments; -1 repeats it forever.
		seqPlayAllTween.SetLoops(allloop);
	}
	/// <summary>
	/// 轨迹运动动画
	/// 曲线（图形起点与方向相同，灯会从一边到天空再到另一边结束）
	/// </summary>
	public void TrailTween(int index,ref Sequence seq,float startTime,int loopNum)
	{
		// Staggers the lights: each light's clips of one component type are shifted by DelayRange
		// times the light index, with DelayRange taken from the first clip of that type. With
		// DelayRange 0.2, light 3 starts every TubeXRotate clip 0.6 seconds later than the file
		// says.
		for(int i = 0;i < lightArry.Length;i++)
		{
			// -1 marks a delay not yet computed for this light. Light 0 gets 0, which is not below
			// zero, so it is kept.
			float tubeDelaytime = -1;
			float holderDelaytime = -1;
			float lightcolorDelayTime = -1;
			float lightintensityDelayTime = -1;
			List<LightAnimation.LightItemTween> lightTween = lightTweenList[index].lightTween;
			for (int j = 0;j < lightTween.Count;j++)
			{
				switch(lightTween[j].TweenType)
				{
				case LightAnimation.TweenComponent.TubeXRotate:
					{
						if(tubeDelaytime<0)
						{
							tubeDelaytime = lightTween[j].DelayRange * i;
						}
						lightArry[i].lightTweenClips[j].TweenStartTime = tubeDelaytime + lightTween[j].TweenStartTime;
						lightArry[i].lightTweenClips[j].RotateAngle = lightTween[j].RotateAngle;
					}
					break;
				case LightAnimation.TweenComponent.HodlerYRotate:
					{
						if(holderDelaytime<0)
						{
							holderDelaytime = lightTween[j].DelayRange * i;
						}
						lightArry[i].lightTweenClips[j].TweenStartTime = holderDelaytime + lightTween[j].TweenStartTime;
						lightArry[i].lightTweenClips[j].RotateAngle = lightTween[j].RotateAngle;
					}
					break;
				case LightAnimation.TweenComponent.LightColor:
					{
						if(lightcolorDelayTime<0)
						{
							lightcolorDelayTime = lightTween[j].DelayRange * i;
						}
						lightArry[i].lightTweenClips[j].TweenStartTime = lightcolorDelayTime + lightTween[j].TweenStartTime;
						lightArry[i].lightTweenClips[j].ChangeColor = lightTween[j].ChangeColor;
					}
					break;
				case LightAnimation.TweenComponent.LightIntensity:
					{
						if(lightintensityDelayTime<0)
						{
							lightintensityDelayTime = lightTween[j].DelayRange * i;
						}
						lightArry[i].lightTweenClips[j].TweenStartTime = lightintensityDelayTime + lightTween[j].TweenStartTime;
						lightArry[i].lightTweenClips[j].LightInstensity = lightTween[j].LightInstensity;
					}
					break;
				default:
					Debug.LogError("Not know type of LightAnimation.TweenComponent.");
					break;
				}
				lightArry[i].lightTweenClips[j].TweenType = lightTween[j].TweenType;
				lightArry[i].lightTweenClips[j].TweenDuration = lightTween[j].TweenDuration;
				// Every clip gets this ease regardless of the file.
				lightArry[i].lightTweenClips[j].EaseType = Ease.InOutQuart;
			}
			// The count is passed because the clip array is maxTweenCount long and may still hold
			// clips left over from a longer segment.
			lightArry[i].PlayTween(true,loopNum,lightTween.Count);
			seq.Insert(startTime,lightArry[i].seqItem);
		}
	}
	/// <summary>
	/// 穿插动画
	/// 穿插（图形交叉）
	/// </summary>
	public void AcrossTween(int index,ref Sequence seq,float startTime,int loopNum)
	{
		// No stagger here: start times come straight from the file, and only the holder's Y
		// rotation differs between lights.
		for(int i = 0;i < lightArry.Length;i++)
		{
			float rotateAngle = 0;
			List<LightAnimation.LightItemTween> lightTween = lightTweenList[index].lightTween;
			for (int j = 0;j < lightTween.Count;j++)
			{
				switch(lightTween[j].TweenType)
				{
				case LightAnimation.TweenComponent.TubeXRotate:
					{
						lightArry[i].lightTweenClips[j].RotateAngle = lightTween[j].RotateAngle;
					}
					break;
				case LightAnimation.TweenComponent.HodlerYRotate:
					{
						// Even-indexed lights turn the opposite way: an angle of 30 gives light 0
						// -30 and light 1 30, so neighbouring lights sweep across each other.
						if(i%2 == 0)
						{
							rotateAngle = -lightTween[j].RotateAngle;
						}else
						{
							rotateAngle = lightTween[j].RotateAngle;
						}
						lightArry[i].lightTweenClips[j].RotateAngle = rotateAngle;
					}
					break;
				case LightAnimation.TweenComponent.LightColor:
					{
						lightArry[i].lightTweenClips[j].ChangeColor = lightTween[j].ChangeColor;
					}
					break;
				case LightAnimation.TweenComponent.LightIntensity:
					{
						lightArry[i].lightTweenClips[j].LightInstensity = lightTween[j].LightInstensity;
					}
					break;
				default:
					Debug.LogError("Not know type of LightAnimation.TweenComponent.");
					break;
				}
				lightArry[i].lightTweenClips[j].TweenStartTime = lightTween[j].TweenStartTime;
				lightArry[i].lightTweenClips[j].TweenType = lightTween[j].TweenType;
				lightArry[i].lightTweenClips[j].TweenDuration = lightTween[j].TweenDuration;
				lightArry[i].lightTweenClips[j].EaseType = Ease.InOutQuart;
			}
			lightArry[i].PlayTween(true,loopNum,lightTween.Count);
			seq.Insert(startTime,lightArry[i].seqItem);
		}
	}
	/// <summary>
	/// 双灯效果动画
	/// 双灯效果（图形交叉且与两灯管结合）
	/// </summary>
	public void DualLightAcrossTween(int index,ref Sequence seq,float startTime,int loopNum)
	{
		// 记录关键帧
		List<int> holderKeyFrameIndex = new List<int>();
		List<int> tubeXRotateKeyFrameIndex = new List<int>();
		List<LightAnimation.LightItemTween> lightTween = lightTweenList[index].lightTween;
		// Records where the tube and holder keyframes sit, so the second pass can spot each type's
		// last keyframe. Other clip types are logged here but still applied below.
		for(int i = 0;i < lightTween.Count;i++)
		{
			switch(lightTween[i].TweenType)
			{
			case LightAnimation.TweenComponent.TubeXRotate:
				tubeXRotateKeyFrameIndex.Add(i);
				break;
			case LightAnimation.TweenComponent.HodlerYRotate:
				holderKeyFrameIndex.Add(i);
				break;
			default:
				Debug.LogError("Not know type of LightAnimation.TweenComponent.");
				break;
			}
		}
		// Threshold for the tube-angle rule used on lights 0 and 2 of each group of four.
		float offsetAngle = -60f;
		for(int i = 0;i < lightArry.Length;i++)
		{
			float tempAngle = 0;
			float temp = 0;
			for (int j = 0;j < lightTween.Count;j++)
			{
				switch(lightTween[j].TweenType)
				{
				case LightAnimation.TweenComponent.TubeXRotate:
					{
						// Lights 1 and 3 of each group of four follow the file. Lights 0 and 2
						// halve angles below -60 and double the rest, so -80 becomes -40 and -30
						// becomes -60. The final tube keyframe keeps the file angle, so all lights
						// end on the same angle.
						if(i%4 == 1 || i%4 == 3)
						{
							tempAngle = lightTween[j].RotateAngle;
						}else if(i%4 == 0 || i%4 == 2)
						{
							if(lightTween[j].RotateAngle<offsetAngle)
							{
								tempAngle = 0.5f * lightTween[j].RotateAngle;
							}else
							{
								tempAngle = 2.0f * lightTween[j].RotateAngle;
							}
							if(j == tubeXRotateKeyFrameIndex[tubeXRotateKeyFrameIndex.Count - 1])
							{
								tempAngle = lightTween[j].RotateAngle;
							}
						}
						lightArry[i].lightTweenClips[j].RotateAngle = tempAngle;
					}
					break;
				case LightAnimation.TweenComponent.HodlerYRotate:
					{
						// Light 0 of a group uses the file angle and light 3 its negation; lights
						// 2 and 1 do the same on earlier holder keyframes. On the final one,
						// lights 1 and 2 keep temp from the previous holder keyframe, or 0 if
						// there was none: holder angles 20, 40, 10 give light 1 -20, -40, -40 and
						// light 2 20, 40, 40.
						if(i%4 == 1 || i%4 == 2)
						{
							if(i%4 == 1)
							{
								if(j < holderKeyFrameIndex[holderKeyFrameIndex.Count - 1])
								{
									temp = -lightTween[j].RotateAngle;
								}
							}else
							{
								if(j < holderKeyFrameIndex[holderKeyFrameIndex.Count - 1])
								{
									temp = lightTween[j].RotateAngle;
								}
							}
						}else if(i%4 == 0 || i%4 == 3){
							if(i%4 == 0)
							{
								temp = lightTween[j].RotateAngle;
							}else
							{
								temp = -lightTween[j].RotateAngle;
							}
						}
						lightArry[i].lightTweenClips[j].RotateAngle = temp;
					}
					break;
				case LightAnimation.TweenComponent.LightColor:
					{
						lightArry[i].lightTweenClips[j].ChangeColor = lightTween[j].ChangeColor;
						lightArry[i].lightTweenClips[j].TweenStartTime = lightTween[j].TweenStartTime;
					}
					break;
				case LightAnimation.TweenComponent.LightIntensity:
					{
						lightArry[i].lightTweenClips[j].LightInstensity = lightTween[j].LightInstensity;
						lightArry[i].lightTweenClips[j].TweenStartTime = lightTween[j].TweenStartTime;
					}
					break;
				default:
					Debug.LogError("Not know type of LightAnimation.TweenComponent.");
					break;
				}
				lightArry[i].lightTweenClips[j].TweenStartTime = lightTween[j].TweenStartTime;
				lightArry[i].lightTweenClips[j].TweenType = lightTween[j].TweenType;
				lightArry[i].lightTweenClips[j].TweenDuration = lightTween[j].TweenDuration;
				lightArry[i].lightTweenClips[j].EaseType = Ease.InOutQuart;
			}
			lightArry[i].PlayTween(true,loopNum,lightTween.Count);
			seq.Insert(startTime,lightArry[i].seqItem);
		}
	}
	/// <summary>
	/// 四灯效果动画
	/// 四灯效果（图形交叉且与四灯管结合）
	/// </summary>
	private void FourLightTween(int index,ref Sequence seq,float startTime,int loopNum)
	{
		// Written for four lights by index 0 to 3. Lights beyond that get no rotation angle here,
		// so their clips keep whatever angle they held before.
		float offsetAngle = 180f;
		float dtOffset = 23;
		List<float> holderRotateAngle = new List<float>();
		List<float> xrotateRotateAngle = new List<float>();
		List<float> xrotateKeyIdx = new List<float>();
		List<float> holderKeyIdx = new List<float>();
		List<LightAnimation.LightItemTween> lightTweeList = lightTweenList[index].lightTween;
		// Collects each rotation type's angles and clip indices in order, so later keyframes can
		// be looked up by position.
		for(int i = 0;i < lightTweeList.Count;i++)
		{
			switch(lightTweeList[i].TweenType)
			{
			case LightAnimation.TweenComponent.TubeXRotate:
				{
					xrotateRotateAngle.Add(lightTweeList[i].RotateAngle);
					xrotateKeyIdx.Add(i);
					break;
				}
			case LightAnimation.TweenComponent.HodlerYRotate:
				{
					holderRotateAngle.Add(lightTweeList[i].RotateAngle);
					holderKeyIdx.Add(i);
					break;
				}
			}
		}
		for(int i = 0;i < lightArry.Length;i++)
		{
			for(int j = 0;j < lightTweeList.Count;j++)
			{
				float temp = 0;
				switch(lightTweeList[j].TweenType)
				{
				case LightAnimation.TweenComponent.TubeXRotate:
					{
						// Lights 0 and 3 follow the file. With more than two tube keyframes,
						// lights 1 and 2 play all but the last in reverse order and keep the last:
						// angles a, b, c, d become c, b, a, d.
						if(i == 0 || i == 3)
						{
							lightArry[i].lightTweenClips[j].RotateAngle = lightTweeList[j].RotateAngle;
						}
						else if(i == 1 || i == 2)
						{
							if(xrotateKeyIdx.Count>2)
							{
								for(int p = 0;p < xrotateKeyIdx.Count;p++)
								{
									if(j == xrotateKeyIdx[p] && p != xrotateKeyIdx.Count - 1)
									{
										temp = xrotateRotateAngle[xrotateKeyIdx.Count - 2 - p];
										break;
									}else if(j == xrotateKeyIdx[p] && p == xrotateKeyIdx.Count - 1)
									{
										temp = xrotateRotateAngle[xrotateKeyIdx.Count - 1];
									}
								}
							}else
							{
								temp = lightTweeList[j].RotateAngle;
							}
							lightArry[i].lightTweenClips[j].RotateAngle = temp;
						}
					}
					break;
				case LightAnimation.TweenComponent.HodlerYRotate:
					{
						// With more than two holder keyframes, temp is the reversed-order angle r
						// (as for the tube) minus dtOffset; otherwise it stays 0 for lights 1 to
						// 3.
						if(holderKeyIdx.Count>2)
						{
							for(int q = 0;q < holderKeyIdx.Count;q++)
							{
								if(j == holderKeyIdx[q] && q != holderKeyIdx.Count - 1)
								{
									temp = holderRotateAngle[holderKeyIdx.Count - 2 - q] - dtOffset;
									break;
								}else if(j == holderKeyIdx[q] && q == holderKeyIdx.Count - 1)
								{
									temp = holderRotateAngle[holderKeyIdx.Count - 1] - dtOffset;
								}
							}
						}else if(i == 0)
						{
							temp = lightTweeList[j].RotateAngle - dtOffset;
						}
						// Light 0 keeps the file angle a. Light 1 gets -r with enough keyframes
						// and -23 otherwise. Light 2 gets 180+r or 203. Light 3 gets 180-a, e.g.
						// 150 for an a of 30.
						if(i == 0)
						{
							lightArry[i].lightTweenClips[j].RotateAngle = lightTweeList[j].RotateAngle;
						}else if(i == 1)
						{
							lightArry[i].lightTweenClips[j].RotateAngle = -dtOffset-temp;
						}else if(i == 2)
						{
							lightArry[i].lightTweenClips[j].RotateAngle = dtOffset + offsetAngle+temp;
						}else if(i == 3)
						{
							temp = lightTweeList[j].RotateAngle - dtOffset;
							lightArry[i].lightTweenClips[j].RotateAngle = offsetAngle - dtOffset-temp;
						}
					}
					break;
				case LightAnimation.TweenComponent.LightColor:
					{
						lightArry[i].lightTweenClips[j].ChangeColor = lightTweeList[j].ChangeColor;
					}
					break;
				case LightAnimation.TweenComponent.LightIntensity:
					{
						lightArry[i].lightTweenClips[j].LightInstensity = lightTweeList[j].LightInstensity;
					}
					break;
				default:
					Debug.LogError("Not know type of LightAnimation.TweenComponent.");
					break;
				}
				// Start time, type, duration and ease are copied for every light, including lights
				// past index 3.
				lightArry[i].lightTweenClips[j].TweenStartTime = lightTweeList[j].TweenStartTime;
				lightArry[i].lightTweenClips[j].TweenType = lightTweeList[j].TweenType;
				lightArry[i].lightTweenClips[j].TweenDuration = lightTweeList[j].TweenDuration;
				lightArry[i].lightTweenClips[j].EaseType = Ease.InOutQuart;
			}
			lightArry[i].PlayTween(true,loopNum, lightTweeList.Count);
			seq.Insert(startTime,lightArry[i].seqItem);
		}
	}
	/// <summary>
	/// 点击播放按钮
	/// </summary>
	public void OnPlayClick()
	{
		// Restarts from the beginning, so a paused show does not resume midway.
		seqPlayAllTween.Restart(true,-1);
		seqPlayAllTween.Play();
	}
	/// <summary>
	/// 点击暂停按钮
	/// </summary>
	public void OnStopClick()
	{
		// Pausing leaves the lights mid-animation, so InitLightState then resets each light's
		// state.
		seqPlayAllTween.Pause();
		InitLightState();
	}
	/// <summary>
	/// 是否点击停止播放
	/// </summary>
	public bool OnIsPlaying()
	{
		// False until PlayAllTween has built a sequence.
		bool playFlg = false;
		if(seqPlayAllTween != null)
		{
			playFlg = seqPlayAllTween.IsPlaying();
		}
		return playFlg;
	}
	void Update () {
	}
}
