/*
 * Cancels the parents' scale by setting the local scale to local/lossy, on start, on enable, and
 * every frame while the shared static IsChange is true.
 */
using UnityEngine;

public class UILableChange : MonoBehaviour {

    private static bool m_isChange = false;
    public static bool IsChange
    {
        get { return m_isChange; }
        set { m_isChange = value; }
    }

	// Use this for initialization
	void Start () {
        SetScaleRate();
	}

    void OnEnable()
    {
        SetScaleRate();
    }
	
	// Update is called once per frame
	void Update () {
        if (m_isChange)
        {
            SetScaleRate();
        }
	}

    public void SetScaleRate()
    {
        float screenRate_x = this.transform.localScale.x / this.transform.lossyScale.x;
        float screenRate_y = this.transform.localScale.y / this.transform.lossyScale.y;

        // A ratio below 0.5 on either axis sets both to 0.5; e.g. a parent scale of 4 gives 0.25,
        // which becomes 0.5.
        if (screenRate_x < 0.5f || screenRate_y < 0.5f)
        {
            screenRate_x = 0.5f;
            screenRate_y = 0.5f;
        }

        this.transform.localScale = new Vector3(screenRate_x, screenRate_y, 1f);
    }
}
