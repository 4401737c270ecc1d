using UnityEngine;
using DG.Tweening;

public class ShowAndVanishAnimat : MonoBehaviour {
    

    public enum ImageColorType
    {
		/// <summary>
		/// 高亮
		/// </summary>
		HightLight,
		/// <summary>
		/// 低亮
		/// </summary>
		LowerLight,
		/// <summary>
		/// 正常
		/// </summary>
		StandLight
    }

    public ImageColorType imageColorType = ImageColorType.StandLight;
    
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void UpMoveYAnim(float Duation, float delay)
    {
        transform.DOMoveY(VRPageMove.overGroundPosY, Duation).SetEase(Ease.InOutSine).SetDelay(delay);
    }

    public void DownMoveYAnim(float Duation, float delay)
    {
		transform.DOMoveY(VRPageMove.undergroundPosY, Duation).SetEase(Ease.InOutSine).SetDelay(delay);
    }

}
