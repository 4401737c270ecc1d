using UnityEngine;

public class MeasuringLineControl : MonoBehaviour
{
    public static Transform currentTrans;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void SetMeasuringLineToObj(Transform trans)
    {
        currentTrans = trans;
        Bounds bounds=UtilityAglorithmScript.GetObjBounds(trans);
        transform.position = bounds.center;
    }
}
