/*
 * Vector arithmetic on the double-precision geometry vector. It covers length and distance,
 * normalizing and capping length, rotation, angle, componentwise product, clamping into a
 * rectangle and conversions to integers and from MonoGame vectors. It also has a point-in-triangle
 * test built on a signed cross product.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Geometry
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Vec
    {
        public static DomainTypes.Vec xy(double d) => new DomainTypes.Vec(d, d);

        public static double length(DomainTypes.Vec v) => Math.Sqrt(v.x * v.x + v.y * v.y);

        public static double distance(DomainTypes.Vec a, DomainTypes.Vec b) => length(a - b);

        public static bool inProximity(DomainTypes.Vec a, double radius, DomainTypes.Vec b) => distance(a, b) <= radius;

        /// <summary>The zero vector has no direction and stays zero.</summary>
        public static DomainTypes.Vec normalize(DomainTypes.Vec v) => OptionModule.DefaultValue(DomainTypes.Vec.Zero, v / length(v));

        /// <summary>Shortens v to maxLength when it is longer.</summary>
        public static DomainTypes.Vec truncate(double maxLength, DomainTypes.Vec v) => length(v) > maxLength ? normalize(v) * maxLength : v;

        public static DomainTypes.Vec rotate(double angle, DomainTypes.Vec v)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            // Rotates by angle radians, counterclockwise when y points up: (1,0) by pi/2 gives
            // about (0,1).
            return new DomainTypes.Vec(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        /// <summary>
        /// Atan2 gives the angle from the positive x axis, in -pi..pi, and 0 for the zero vector.
        /// </summary>
        public static double atan(DomainTypes.Vec v) => Math.Atan2(v.y, v.x);

        public static DomainTypes.Vec cMul(DomainTypes.Vec a, DomainTypes.Vec b) => new DomainTypes.Vec(a.x * b.x, a.y * b.y);

        /// <summary>Keeps a position inside the rectangle from the origin to size.</summary>
        public static FSharpFunc<DomainTypes.Vec, DomainTypes.Vec> clampToSize(DomainTypes.Vec size)
        {
            // Both clamp functions are built once per size and then reused for every position
            // passed to the returned function.
            FSharpFunc<double, double> cx = global::Common.clamp(0d, size.x), cy = global::Common.clamp(0d, size.y);
            return FSharpFunc<DomainTypes.Vec, DomainTypes.Vec>.FromConverter(v => new DomainTypes.Vec(cx.Invoke(v.x), cy.Invoke(v.y)));
        }

        /// <summary>Truncates toward zero, like VecI.fromVector2.</summary>
        public static VecI discrete(DomainTypes.Vec v) => new VecI((int)v.x, (int)v.y);

        public static DomainTypes.Vec fromVector2(Vector2 v) => new DomainTypes.Vec(v.X, v.Y);

        /// <summary>
        /// Twice the signed area of triangle o, a, b: positive when b lies counterclockwise of a
        /// around o in a y-up frame, zero when the three are collinear.
        /// </summary>
        static double cross(DomainTypes.Vec o, DomainTypes.Vec a, DomainTypes.Vec b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);

        /// <summary>True inside or on the edge of the triangle, whatever its winding.</summary>
        public static bool inTriangle(DomainTypes.Vec p, DomainTypes.Vec a, DomainTypes.Vec b, DomainTypes.Vec c)
        {
            double d1 = cross(a, b, p), d2 = cross(b, c, p), d3 = cross(c, a, p);
            // A point is outside only when the signs are mixed, so either winding works and a zero
            // (on an edge) counts as inside.
            return !((d1 < 0 || d2 < 0 || d3 < 0) && (d1 > 0 || d2 > 0 || d3 > 0));
        }
    }
}
