/*
 * Declares hall element kinds and an interface that builds UI vertices and quads from 2D points.
 */
using UnityEngine;
using UnityEngine.UI;

public enum HallElementType
{
    Outside,
    Wall,
    Door,
    Pillar,
    SkyBoard,
    Floor
}

/// <summary>
/// Implementers supply vertex and quad builders, and every quad method defaults lineWidth to 2.
/// </summary>
public interface ISegmentBase
{
    UIVertex GetVertex(Vector2 point, Color color0, Vector2 uv);
    UIVertex GetVertex(Vector2 point, Color color0);
    /// <summary>
    /// The array form returns raw vertices, while the VertexHelper overloads take a helper and
    /// return one.
    /// </summary>
    UIVertex[] GetQuad(Vector2 startPos, Vector2 endPos, Color color0, float lineWidth = 2);
    VertexHelper GetQuad(VertexHelper vh, Vector2 startPos, Vector2 endPos, Color color0, float lineWidth = 2);
    VertexHelper GetQuadDottedLine(VertexHelper vh, Vector2 startPos, Vector2 endPos, Color color0, float lineWidth = 2);
}
