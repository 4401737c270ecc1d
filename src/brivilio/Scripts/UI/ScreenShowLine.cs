/*
 * Draws one straight UIMeshLine segment between two points at a given width; InitData must cache
 * the mesh before SetLine is called.
 */
using UnityEngine;

public class ScreenShowLine : MonoBehaviour {
    private UIMeshLine uIMeshLine;

    public void InitData()
    {
        uIMeshLine = GetComponent<UIMeshLine>();
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetLine(Vector2 start,Vector2 end,float width = 1f)
    {
        uIMeshLine.Width = width;
        SetSegmentPos(uIMeshLine, start, end);
    }

    // 设置自身线段小线端点
    private void SetSegmentPos(UIMeshLine uIMeshLine, Vector2 p0, Vector2 p1)
    {
        // Rebuilds the points unless exactly two exist; if two exist, it moves them in place.
        if (uIMeshLine.GetPointCount() != 2)
        {
            uIMeshLine.Points.Clear();
            uIMeshLine.Points.Add(new LinePoint(p0));
            uIMeshLine.Points.Add(new LinePoint(p1));
        }
        else
        {
            uIMeshLine.SetPointPosition(0, p0);
            uIMeshLine.SetPointPosition(1, p1);
        }
    }
}
