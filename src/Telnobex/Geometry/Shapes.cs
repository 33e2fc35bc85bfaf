/*
 * Small geometric helpers. Circles get a bounding rectangle and a test against a segment's
 * interior. Segments get their direction, their length and a grid walk listing the unit cells they
 * cross. Triangles can have a function mapped over their corners. A triangle mesh's outline is
 * found by counting how often each undirected edge occurs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using VecI = Telnobex.Common.DomainTypes.VecI;
using V = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.Geometry
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Circle
    {
        public static RectangleF boundingRectangleF(V center, double radius) =>
            new RectangleF((float)(center.x - radius), (float)(center.y - radius), (float)(2d * radius), (float)(2d * radius));

        /// <summary>
        /// True when the circle overlaps the segment at a point strictly between its ends, that is
        /// when the center projects inside the segment and lies closer than radius to it.
        /// </summary>
        public static bool collidesWithMiddleOfSegment(V a, V b, V center, double radius)
        {
            V ab = b - a, ac = center - a;
            double len2 = ab.x * ab.x + ab.y * ab.y;
            // t is the center's projection onto the line as a fraction of the segment: a (0,0), b
            // (4,0), center (1,3) gives t 0.25. A zero-length segment gets -1 so the test fails
            // instead of dividing by zero.
            double t = len2 == 0d ? -1d : (ac.x * ab.x + ac.y * ab.y) / len2;
            // The bounds are strict, so a center projecting exactly onto either end does not
            // count. a + ab*t is the foot of the perpendicular.
            return t > 0d && t < 1d && Vec.distance(a + ab * t, center) < radius;
        }
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Segment
    {
        public static V dir(V from, V to) => Vec.normalize(to - from);

        public static double length(V from, V to) => Vec.distance(from, to);

        /// <summary>Every grid cell (of size 1) the segment passes through, in order from its start.</summary>
        public static IEnumerable<VecI> toPixels(V from, V to)
        {
            // Floor rather than a cast keeps negative coordinates in the right cell: -0.5 is cell
            // -1.
            int x = (int)Math.Floor(from.x), y = (int)Math.Floor(from.y);
            int endX = (int)Math.Floor(to.x), endY = (int)Math.Floor(to.y);
            double dx = to.x - from.x, dy = to.y - from.y;
            int stepX = Math.Sign(dx), stepY = Math.Sign(dy);
            // tDelta is the fraction of the segment spent crossing one whole cell on that axis;
            // infinity keeps an axis with no movement from ever stepping.
            double tDeltaX = dx == 0d ? double.PositiveInfinity : Math.Abs(1d / dx);
            double tDeltaY = dy == 0d ? double.PositiveInfinity : Math.Abs(1d / dy);
            // tMax is the fraction at which the segment first reaches the next cell border on that
            // axis.
            double tMaxX = dx == 0d ? double.PositiveInfinity : (stepX > 0 ? x + 1 - from.x : from.x - x) * tDeltaX;
            double tMaxY = dy == 0d ? double.PositiveInfinity : (stepY > 0 ? y + 1 - from.y : from.y - y) * tDeltaY;
            yield return new VecI(x, y);
            // The step count is the Manhattan distance between the start and end cells, so the
            // walk stops exactly at the end cell. From (0.5,0.5) to (2.5,1.5) it yields four
            // cells.
            for (int n = Math.Abs(endX - x) + Math.Abs(endY - y); n > 0; n--)
            {
                // The axis whose border comes first steps; on a tie, Y steps.
                if (tMaxX < tMaxY) { x += stepX; tMaxX += tDeltaX; }
                else { y += stepY; tMaxY += tDeltaY; }
                yield return new VecI(x, y);
            }
        }
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Triangle
    {
        public static Tuple<V, V, V> map(FSharpFunc<V, V> f, V a, V b, V c) => Tuple.Create(f.Invoke(a), f.Invoke(b), f.Invoke(c));
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Mesh
    {
        /// <summary>The edges that belong to exactly one triangle, in the order they first appear.</summary>
        public static IEnumerable<Tuple<V, V>> outline(FSharpList<Tuple<V, V, V>> triangles)
        {
            var count = new Dictionary<Tuple<V, V>, int>();
            var edges = new List<Tuple<V, V>>();
            foreach (var t in triangles)
                foreach (var e in new[] { Tuple.Create(t.Item1, t.Item2), Tuple.Create(t.Item2, t.Item3), Tuple.Create(t.Item3, t.Item1) })
                {
                    // Keying with the smaller end first makes a->b and b->a the same edge, so an
                    // edge shared by two triangles counts 2.
                    var key = e.Item1.CompareTo(e.Item2) <= 0 ? e : Tuple.Create(e.Item2, e.Item1);
                    count.TryGetValue(key, out int n);
                    count[key] = n + 1;
                    edges.Add(e);
                }
            // Kept edges keep their original direction and order.
            return edges.FindAll(e => count[e.Item1.CompareTo(e.Item2) <= 0 ? e : Tuple.Create(e.Item2, e.Item1)] == 1);
        }
    }
}
