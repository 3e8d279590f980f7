/*
 * Stores editable polylines as lists of line segments and draws every path whose Show flag is set
 * as gizmo lines. WayPath converts between segments and point lists: SetPath turns N points into
 * N-1 segments, and GetVectorArray reads them back as each Begin plus the last End.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConnectedLinePointsObjects : MonoBehaviour
{
    public List<WayPath> m_Paths = new List<WayPath>();

    public void OnDrawGizmos()
    {
        for (int i = 0; i < m_Paths.Count; i++)
        {
            WayPath way = m_Paths[i];
            if (way.Show)
            {
                for (int j = 0; j < way.m_WayPath.Count; j++)
                {
                    Gizmos.DrawLine(way.m_WayPath[j].Begin, way.m_WayPath[j].End);
                }
            }
        }
    }
}

public class WayPath
{
    public List<LineSegment> m_WayPath = new List<LineSegment>();
    public WayPath()
    {
        Open = false;
        m_WayPath.Clear();
        // A new path starts with one segment whose ends are both Vector3.zero.
        m_WayPath.Add(new LineSegment());
        Show = true;
    }
    public bool Open { get; set; }
    public bool Show { get; set; }
    public void AddPoint()
    {
        if (m_WayPath.Count == 0)
        {
            m_WayPath.Add(new LineSegment());
        }
        else
        {
            LineSegment ls = new LineSegment();
            // Vector3 is a struct, so the new segment copies the previous End; moving that End
            // later does not move this Begin. The new End stays zero until set.
            ls.Begin = m_WayPath[m_WayPath.Count - 1].End;
            m_WayPath.Add(ls);
        }
    }
    public class LineSegment
    {
        public Vector3 Begin { get; set; }
        public Vector3 End { get; set; }
    }
    public Vector3[] GetVectorArray()
    {
        List<Vector3> list = new List<Vector3>();
        for (int i = 0; i < m_WayPath.Count; i++)
        {
            list.Add(m_WayPath[i].Begin);
            if (i == m_WayPath.Count - 1)
            {
                list.Add(m_WayPath[i].End);
            }
        }
        return list.ToArray();
    }
    public void SetPath(List<Vector3> list)
    {
        m_WayPath.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            // A single point becomes one zero-length segment, so GetVectorArray returns that point
            // twice. An empty list leaves no segments and yields an empty array.
            if (list.Count == 1)
            {
                LineSegment segment = new LineSegment();
                segment.Begin = list[i];
                segment.End = list[i];
                m_WayPath.Add(segment);
            }
            else if (i != list.Count - 1)
            {
                LineSegment segment = new LineSegment();
                segment.Begin = list[i];
                segment.End = list[i + 1];
                m_WayPath.Add(segment);
            }
        }
    }
}
