using UnityEngine;

using DG.Tweening;

public class Sequences : MonoBehaviour
{
	public Transform target;

	// Use this for initialization
	void Start()
	{
		// Create a sequence
		Sequence mySequence = DOTween.Sequence ();
		
		// Add some Tweeners to the Sequence
		mySequence.Append (target.DOMoveY (2f, 1f));
		mySequence.Join (target.DORotate (new Vector3 (0f, 135f, 0f), 1f));
		mySequence.Append (target.DOScaleY (0.2f, 1f));
		mySequence.Insert (0f, target.DOMoveX (4f, mySequence.Duration ()).SetRelative ());
		
		// Set the Sequence to autoplay and yoyo 4 times
		mySequence.SetLoops (4, LoopType.Yoyo);
	}
}
