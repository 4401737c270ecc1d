// Stand-in for DOTween's path tweens (DOPath with a Catmull-Rom path, SetOptions, SetLookAt; namespace DG.Tweening); written for this project from DOTween's documented behaviour, no DOTween code.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only the Catmull-Rom path type exists here, while DOTween also offers other path types such
    /// as Linear.
    /// </summary>
    public enum PathType { CatmullRom = 1 }

    // Moves a transform along a Catmull-Rom curve that starts where the transform is and passes the waypoints, at even speed.
    internal sealed class PathTweener : Tweener
    {
        const int Steps = 10;
        readonly Transform m_Transform;
        readonly Vector3[] m_Waypoints;
        internal bool m_ClosePath, m_HasLookAt;
        internal Vector3 m_LookAt;
        readonly List<Vector3> m_Points = new List<Vector3>();
        readonly List<float> m_Lengths = new List<float>();

        internal PathTweener(Transform target, Vector3[] waypoints, float duration)
        {
            m_Transform = target;
            m_Target = target;
            m_Waypoints = waypoints ?? new Vector3[0];
            m_Duration = duration;
        }

        internal override void Startup()
        {
            base.Startup();
            List<Vector3> nodes = new List<Vector3> { m_Transform.position };
            nodes.AddRange(m_Waypoints);
            if (m_ClosePath) nodes.Add(nodes[0]);
            m_Points.Add(nodes[0]);
            m_Lengths.Add(0f);
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                Vector3 p0 = nodes[Mathf.Max(i - 1, 0)], p1 = nodes[i], p2 = nodes[i + 1], p3 = nodes[Mathf.Min(i + 2, nodes.Count - 1)];
                for (int s = 1; s <= Steps; s++)
                {
                    float t = s / (float)Steps;
                    Vector3 p = 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t + (3f * p1 - p0 - 3f * p2 + p3) * t * t * t);
                    m_Lengths.Add(m_Lengths[m_Lengths.Count - 1] + Vector3.Distance(m_Points[m_Points.Count - 1], p));
                    m_Points.Add(p);
                }
            }
        }

        internal override void ApplyAt(float time)
        {
            if (TargetDestroyed()) return;
            float along = (m_Duration > 0f ? EaseCurve.Evaluate(m_Ease, time / m_Duration) : 1f) * m_Lengths[m_Lengths.Count - 1];
            int i = 1;
            while (i < m_Lengths.Count - 1 && m_Lengths[i] < along) i++;
            float span = m_Lengths[i] - m_Lengths[i - 1];
            Vector3 pos = m_Points.Count < 2 ? m_Points[0] : Vector3.LerpUnclamped(m_Points[i - 1], m_Points[i], span > 0f ? (along - m_Lengths[i - 1]) / span : 1f);
            m_Transform.position = pos;
            if (m_HasLookAt && m_LookAt != pos) m_Transform.rotation = Quaternion.LookRotation(m_LookAt - pos);
        }
    }
}
