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

        public static double length(DomainTypes.Vec v) => Math.Sqrt(v.bsy * v.bsy + v.bsz * v.bsz);

        public static double distance(DomainTypes.Vec a, DomainTypes.Vec b) => length(a - b);

        public static bool inProximity(DomainTypes.Vec a, double radius, DomainTypes.Vec b) => distance(a, b) <= radius;

        /// <summary>The zero vector has no direction and stays zero.</summary>
        public static DomainTypes.Vec normalize(DomainTypes.Vec v) => OptionModule.DefaultValue(DomainTypes.Vec.Zero, v / length(v));

        /// <summary>Shortens v to maxLength when it is longer.</summary>
        public static DomainTypes.Vec truncate(double maxLength, DomainTypes.Vec v) => length(v) > maxLength ? normalize(v) * maxLength : v;

        public static DomainTypes.Vec rotate(double angle, DomainTypes.Vec v)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new DomainTypes.Vec(v.bsy * c - v.bsz * s, v.bsy * s + v.bsz * c);
        }

        public static double atan(DomainTypes.Vec v) => Math.Atan2(v.bsz, v.bsy);

        public static DomainTypes.Vec cMul(DomainTypes.Vec a, DomainTypes.Vec b) => new DomainTypes.Vec(a.bsy * b.bsy, a.bsz * b.bsz);

        /// <summary>Keeps a position inside the rectangle from the origin to size.</summary>
        public static FSharpFunc<DomainTypes.Vec, DomainTypes.Vec> clampToSize(DomainTypes.Vec size)
        {
            FSharpFunc<double, double> cx = global::Common.clamp(0d, size.bsy), cy = global::Common.clamp(0d, size.bsz);
            return FSharpFunc<DomainTypes.Vec, DomainTypes.Vec>.FromConverter(v => new DomainTypes.Vec(cx.Invoke(v.bsy), cy.Invoke(v.bsz)));
        }

        /// <summary>Truncates toward zero, like VecI.fromVector2.</summary>
        public static VecI discrete(DomainTypes.Vec v) => new VecI((int)v.bsy, (int)v.bsz);

        public static DomainTypes.Vec fromVector2(Vector2 v) => new DomainTypes.Vec(v.X, v.Y);

        static double cross(DomainTypes.Vec o, DomainTypes.Vec a, DomainTypes.Vec b) => (a.bsy - o.bsy) * (b.bsz - o.bsz) - (a.bsz - o.bsz) * (b.bsy - o.bsy);

        /// <summary>True inside or on the edge of the triangle, whatever its winding.</summary>
        public static bool inTriangle(DomainTypes.Vec p, DomainTypes.Vec a, DomainTypes.Vec b, DomainTypes.Vec c)
        {
            double d1 = cross(a, b, p), d2 = cross(b, c, p), d3 = cross(c, a, p);
            return !((d1 < 0 || d2 < 0 || d3 < 0) && (d1 > 0 || d2 > 0 || d3 > 0));
        }
    }
}
