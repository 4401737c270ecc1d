/*
 * Static geometry helpers that measure a model through the Renderer bounds of it and its children,
 * moving its transform for a moment while doing so. GetObjBounds measures with the object shifted
 * to the origin. GetBoundsVertexPositions turns those bounds back into eight world-space corners,
 * and GetBoundsFaceCenterPosition averages opposite corner pairs into six face centres;
 * GetObjBoundsSixFaceCenterPos runs these three in order. The bounds methods put back what they
 * moved, while GetModelAllChildCenterPos deliberately leaves the parent at a new pivot.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilityAglorithmScript
{
    //获取物体包围盒的位置
    public static Bounds GetModelBoxColliderPos(Transform trans)
    {
        Vector3 tempPos = trans.position;
        Quaternion tempQuat = trans.rotation;
        Vector3 tempScale = trans.localScale;

        // Renderer.bounds are world-space axis-aligned boxes, so resetting position, rotation and
        // scale first means the model is measured unrotated and unscaled, relative to the origin.
        trans.position = Vector3.zero;
        trans.rotation = Quaternion.identity;
        trans.localScale = Vector3.one;

        Vector3 center = Vector3.zero;
        Renderer[] rs = trans.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rs)
        {
            center += r.bounds.center;
        }
        // The average centre lies inside the union of the boxes, so starting from it never makes
        // the result bigger. With no renderers the result is a zero-size box at the origin.
        if (rs.Length > 0) center /= rs.Length; //center is average center of children
        Bounds bounds = new Bounds(center, Vector3.zero);
        foreach (Renderer r in rs)
        {
            bounds.Encapsulate(r.bounds);
        }

        trans.position = tempPos;
        trans.rotation = tempQuat;
        trans.localScale = tempScale;

        return bounds;
    }


    //获取物体所有子物体mesh的中心位置
    public static Vector3 GetModelAllChildCenterPos(Transform trans)
    {
        Quaternion tempQuat = trans.rotation;
        Vector3 tempScale = trans.localScale;
        Vector3 tempPos = Vector3.zero;
        //--------保存物体原有信息
        List<Transform> childList = new List<Transform>();
        // Averages the world positions of the direct children only, not their meshes; with no
        // children the average stays zero and the parent moves to the world origin.
        for (int i = 0; i < trans.childCount; i++)
        {
            tempPos += trans.GetChild(i).position;
            childList.Add(trans.GetChild(i));
        }
        if(trans.childCount > 0)
        tempPos /= trans.childCount;
        //-------父物体暂存子物体
        for (int i = 0; i < childList.Count; i++)
        {
            // SetParent keeps world positions by default, so detaching the children, moving the
            // parent to the average and reattaching them shifts the pivot without moving any
            // child. For example, children at (0,0,0) and (4,0,2) leave the parent at (2,0,1).
            childList[i].SetParent(null);
        }
        //-------设置父物体信息
        trans.position = tempPos;
        trans.rotation = tempQuat;
        trans.localScale = tempScale;
        //-------暂存子物体重新归入父物体
        for (int i = 0; i < childList.Count; i++)
        {
            childList[i].SetParent(trans);
        }

        return tempPos;
    }

    //获取物体的包围盒六个面的中心
    public static Vector3[] GetObjBoundsSixFaceCenterPos(Transform trans)
    {
        Bounds bound = GetObjBounds(trans);
        Vector3[] verPos = GetBoundsVertexPositions(bound, trans);
        return GetBoundsFaceCenterPosition(verPos);
    }

    public static Bounds GetObjBounds(Transform trans)
    {
        Vector3 tempPos = trans.position;
        // Only the position is zeroed, so the box is relative to the object's own position but
        // still includes its rotation and scale.
        trans.position = Vector3.zero;
        Vector3 center = Vector3.zero;
        Renderer[] rs = trans.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rs)
        {
            center += r.bounds.center;
        }
        if (rs.Length > 0) center /= rs.Length; //center is average center of children
        Bounds bounds = new Bounds(center, Vector3.zero);
        foreach (Renderer r in rs)
        {
            bounds.Encapsulate(r.bounds);
        }

        trans.position = tempPos;

        return bounds;
    }

    public static Vector3[] GetBoundsVertexPositions(Bounds boxcollider, Transform trans)
    {
        Vector3[] verPos = new Vector3[8];
        // Adding trans.position undoes the zeroing done in GetObjBounds. Corners 0-3 are the
        // bottom (-y) set and 4-7 the top. For example, centre (0,1,0), size (2,2,2) and position
        // (5,0,0) put corner 4 at (6,2,1).
        verPos[0] = boxcollider.center + new Vector3(boxcollider.size.x, -boxcollider.size.y, boxcollider.size.z) * 0.5f + trans.transform.position;
        verPos[1] = boxcollider.center + new Vector3(-boxcollider.size.x, -boxcollider.size.y, boxcollider.size.z) * 0.5f + trans.transform.position;
        verPos[2] = boxcollider.center + new Vector3(-boxcollider.size.x, -boxcollider.size.y, -boxcollider.size.z) * 0.5f + trans.transform.position;
        verPos[3] = boxcollider.center + new Vector3(boxcollider.size.x, -boxcollider.size.y, -boxcollider.size.z) * 0.5f + trans.transform.position;
        verPos[4] = boxcollider.center + new Vector3(boxcollider.size.x, boxcollider.size.y, boxcollider.size.z) * 0.5f + trans.transform.position;
        verPos[5] = boxcollider.center + new Vector3(-boxcollider.size.x, boxcollider.size.y, boxcollider.size.z) * 0.5f + trans.transform.position;
        verPos[6] = boxcollider.center + new Vector3(-boxcollider.size.x, boxcollider.size.y, -boxcollider.size.z) * 0.5f + trans.transform.position;
        verPos[7] = boxcollider.center + new Vector3(boxcollider.size.x, boxcollider.size.y, -boxcollider.size.z) * 0.5f + trans.transform.position;
        return verPos;
    }

    public static Vector3[] GetBoundsFaceCenterPosition(Vector3[] vertices)
    {
        Vector3[] faceCenterPos = new Vector3[6];
        // Each pair sits diagonally opposite on one face: 0/2 bottom, 0/7 +x, 0/5 +z, 6/1 -x, 6/3
        // -z, 6/4 top. For example, corner 0 at (+x,-y,+z) and corner 2 at (-x,-y,-z) average to
        // the offset (0,-y,0).
        faceCenterPos[0] = (vertices[0] + vertices[2]) * 0.5f;
        faceCenterPos[1] = (vertices[0] + vertices[7]) * 0.5f;
        faceCenterPos[2] = (vertices[0] + vertices[5]) * 0.5f;
        faceCenterPos[3] = (vertices[6] + vertices[1]) * 0.5f;
        faceCenterPos[4] = (vertices[6] + vertices[3]) * 0.5f;
        faceCenterPos[5] = (vertices[6] + vertices[4]) * 0.5f;
        return faceCenterPos;
    }
}
