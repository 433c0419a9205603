// Stand-in for DOTween (DG.Tweening.Plugins): the path that DOPath/DOLocalPath follow. It runs from the start
// position through each waypoint, in straight lines (Linear) or on a Catmull-Rom spline, at an even speed: the
// curve is sampled `resolution` times per segment and progress is measured along its length.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins
{
    internal class Path
    {
        private readonly List<Vector3> _points = new List<Vector3>();
        private readonly List<float> _lengths = new List<float>();

        public Path(Vector3 start, Vector3[] waypoints, PathType type, int resolution)
        {
            var nodes = new List<Vector3> { start };
            nodes.AddRange(waypoints);
            int steps = type == PathType.CatmullRom ? System.Math.Max(1, resolution) : 1;
            _points.Add(start);
            _lengths.Add(0f);
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                Vector3 p0 = nodes[i > 0 ? i - 1 : i];
                Vector3 p1 = nodes[i];
                Vector3 p2 = nodes[i + 1];
                Vector3 p3 = nodes[i + 2 < nodes.Count ? i + 2 : i + 1];
                for (int s = 1; s <= steps; s++)
                {
                    float t = (float) s / steps;
                    Vector3 p = type == PathType.CatmullRom ? CatmullRom(p0, p1, p2, p3, t) : Vector3.LerpUnclamped(p1, p2, t);
                    _lengths.Add(_lengths[_lengths.Count - 1] + Vector3.Distance(_points[_points.Count - 1], p));
                    _points.Add(p);
                }
            }
        }

        // The point at progress t (0 = start, 1 = last waypoint) along the path's length; eases that overshoot
        // carry on along the first or last piece.
        public Vector3 PointAt(float t)
        {
            int last = _points.Count - 1;
            float total = _lengths[last];
            if (last == 0 || total <= 0f)
            {
                return _points[last];
            }
            float d = t * total;
            int i = 1;
            while (i < last && _lengths[i] < d)
            {
                i++;
            }
            float piece = _lengths[i] - _lengths[i - 1];
            float f = piece > 0f ? (d - _lengths[i - 1]) / piece : 1f;
            return t >= 1f ? _points[last] : Vector3.LerpUnclamped(_points[i - 1], _points[i], f);
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }
    }
}
