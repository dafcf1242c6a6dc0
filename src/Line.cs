/*
 * Builds one drawn stroke: each accepted point is added to the LineRenderer and, from the second
 * point on, copied into the EdgeCollider2D so the stroke collides along its shape.
 */
using System.Collections.Generic;
using UnityEngine;

public class Line : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private EdgeCollider2D edgeCol;
    private List<Vector2> points;

    private void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
        edgeCol = GetComponent<EdgeCollider2D>();
    }

    public void UpdatingLine(Vector2 mousePos)
    {
        // The first call creates the list and records the first point without a distance check.
        if(points == null)
        {
            points = new List<Vector2>();
            SetPoint(mousePos);
            return;
        }

        // A new point must lie more than 0.1 units from the last one, so a move of 0.05 adds
        // nothing.
        if(Vector2.Distance(points[points.Count - 1], mousePos) > .1f)
        {
            SetPoint(mousePos);

        }
    }

    public void SetPoint(Vector2 point)
    {
        points.Add(point);

        lineRenderer.positionCount = points.Count;
        lineRenderer.SetPosition(points.Count - 1, point);

        if (points.Count > 1)
        {
            edgeCol.points = points.ToArray();
        }
    }
}
