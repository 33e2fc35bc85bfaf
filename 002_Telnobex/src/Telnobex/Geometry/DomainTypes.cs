using System;
using System.Collections;
using System.Drawing;
using Microsoft.FSharp.Core;
using QuadTrees.QTreeRect;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Geometry
{
    [AutoOpen]
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class DomainTypes
    {
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class Vec : IEquatable<Vec>, IStructuralEquatable, IComparable<Vec>, IComparable, IStructuralComparable
        {
            public readonly double bsy;
            public readonly double bsz;

            public Vec(double x, double y)
            {
                bsy = x;
                bsz = y;
            }

            public double x => bsy;
            public double y => bsz;
            public double X => bsy;
            public double Y => bsz;

            public static Vec Zero { get; } = new Vec(0d, 0d);

            public static Vec map(FSharpFunc<double, double> f, Vec v) => new Vec(f.Invoke(v.bsy), f.Invoke(v.bsz));

            public static Vec operator +(Vec a, Vec b) => new Vec(a.bsy + b.bsy, a.bsz + b.bsz);
            public static Vec operator -(Vec a, Vec b) => new Vec(a.bsy - b.bsy, a.bsz - b.bsz);
            public static Vec operator -(Vec a) => new Vec(-a.bsy, -a.bsz);
            public static Vec operator *(Vec a, double k) => new Vec(a.bsy * k, a.bsz * k);
            public static Vec operator *(double k, Vec a) => new Vec(a.bsy * k, a.bsz * k);

            /// <summary>Division by zero gives None.</summary>
            public static FSharpOption<Vec> operator /(Vec a, double k) =>
                k == 0d ? null : FSharpOption<Vec>.Some(new Vec(a.bsy / k, a.bsz / k));

            public bool Equals(Vec obj) => obj != null && bsy.Equals(obj.bsy) && bsz.Equals(obj.bsz);
            public override bool Equals(object obj) => Equals(obj as Vec);
            public bool Equals(object obj, IEqualityComparer comp) => obj is Vec v && bsy == v.bsy && bsz == v.bsz;
            public override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            public int GetHashCode(IEqualityComparer comp)
            {
                int num = bsz.GetHashCode();
                return -1640531527 + (bsy.GetHashCode() + ((num << 6) + (num >> 2)));
            }

            public int CompareTo(Vec obj)
            {
                if (obj == null) return 1;
                int c = bsy.CompareTo(obj.bsy);
                return c != 0 ? c : bsz.CompareTo(obj.bsz);
            }

            public int CompareTo(object obj) => CompareTo((Vec)obj);
            public int CompareTo(object obj, IComparer comp) => CompareTo((Vec)obj);
            public override string ToString() => $"{{ X = {bsy}; Y = {bsz} }}";
        }

        public static Vec vec(double x, double y) => new Vec(x, y);

        public static Vec toVec(VecI v) => new Vec(v.buh, v.bui);

        public static Vec toFloat(VecI v) => toVec(v);

        public static Vec bsu(VecI v) => toVec(v);

        /// <summary>An item stored in a quadtree together with its bounding rectangle.</summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class QuadTreeContainer<T> : IRectQuadStorable
        {
            internal readonly T item;
            internal readonly RectangleF rect;

            public QuadTreeContainer(T item, RectangleF rect)
            {
                this.item = item;
                this.rect = rect;
            }

            public T Item => item;
            public RectangleF Rect => rect;
        }

        /// <summary>Wraps a QuadTrees tree of containers; equality is that of the tree, by reference.</summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class QuadTree<T> : IEquatable<QuadTree<T>>, IStructuralEquatable
        {
            internal readonly QuadTreeRect<QuadTreeContainer<T>> bta;

            public QuadTree(QuadTreeRect<QuadTreeContainer<T>> bta)
            {
                this.bta = bta;
            }

            public bool Equals(QuadTree<T> obj) => obj != null && ReferenceEquals(bta, obj.bta);
            public override bool Equals(object obj) => Equals(obj as QuadTree<T>);
            public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as QuadTree<T>);
            public override int GetHashCode() => bta == null ? 0 : bta.GetHashCode();
            public int GetHashCode(IEqualityComparer comp) => GetHashCode();
        }
    }
}
