/*
 * Makes a sprite face the main camera while Unity reports it visible. OnBecameVisible and
 * OnBecameInvisible switch isRender, and LateUpdate runs after other updates have moved objects.
 * Each visible frame it cancels most of the parent's world scale, turns the sprite to the camera's
 * facing and sets its alpha from the camera distance.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;
	
	//判断面片是否被看到，没有被看到不需要重绘
	private bool isRender = false;
	
	//缩放系数
	private float scaleSize = 0.2f;


	void Awake()
	{
		spriteRenderer = transform.GetComponent<SpriteRenderer>();
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	void LateUpdate()
	{
		if (isRender == true)
		{
			//提前放缩sprite到父对象的大小
			Vector3 scale = transform.parent.lossyScale;
			// For a parent lossyScale.x of 2, LockValueToOne gives 0.5, and times scaleSize 0.2
			// the local x is 0.1, so the world size stays near 0.2.
			scale.x = LockValueToOne(scale.x);
			scale.y = LockValueToOne(scale.y);
			scale.z = LockValueToOne(scale.z);
			transform.localScale = scale * scaleSize ;
			
			// The sprite looks along the camera's forward, not at the camera's position, so every
			// sprite shares the camera's orientation.
			transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward,
			                 Camera.main.transform.rotation * Vector3.up);
			
			
			//这里修改透明度，使元件显示的更加清晰，显示的时候更加明亮，离得越近透明度越大
			//因为摄像机的正交大小是4
			float distance =  Vector3.Distance(transform.position,Camera.main.transform.position);
			
			//半径就等于distance*(screen.width/screen.height) * （orthographicSize/4）
			float alpha = (float)Screen.width / Screen.height *  (distance/4) *scaleSize;
			//给面片赋值颜色值
			spriteRenderer.color = new Color(spriteRenderer.color.r,spriteRenderer.color.g,spriteRenderer.color.b,alpha);
		}
	}
	void OnBecameInvisible () 
	{
		isRender = false;
	}
	void OnBecameVisible () 
	{
		isRender = true;
	}
	//将值锁定到1
	private float LockValueToOne(float value)
	{
		float result = value;
		// Scales within 0.9–1.1 count as 1. Scales at or below 0.01 are kept, so there is no
		// division by zero.
		if (Mathf.Abs(value) > 1.1f || (Mathf.Abs(value) < 0.9f && Mathf.Abs(value) > 0.01f) )
		{
			result = 1.0f / value;
		}
		return result;
	}
}
