/*
 * Defines an immutable 2D vector of doubles with arithmetic, equality, hashing and ordering,
 * helpers that build it from integer vectors, and two record types for storing items in a
 * rectangle quadtree. Operators always return new Vec instances, and division yields an option, so
 * dividing by zero gives None. QuadTreeContainer pairs an item with its bounding rectangle and
 * implements IRectQuadStorable, and QuadTree wraps a tree of such containers.
 */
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
            public readonly double x;
            public readonly double y;

            public Vec(double x, double y)
            {
                this.x = x;
                this.y = y;
            }

            public double X => x;
            public double Y => y;

            public static Vec Zero { get; } = new Vec(0d, 0d);

            /// <summary>
            /// Applies f to each component separately, e.g. Math.Abs on (-2, 3) gives (2, 3).
            /// </summary>
            public static Vec map(FSharpFunc<double, double> f, Vec v) => new Vec(f.Invoke(v.x), f.Invoke(v.y));

            public static Vec operator +(Vec a, Vec b) => new Vec(a.x + b.x, a.y + b.y);
            public static Vec operator -(Vec a, Vec b) => new Vec(a.x - b.x, a.y - b.y);
            public static Vec operator -(Vec a) => new Vec(-a.x, -a.y);
            public static Vec operator *(Vec a, double k) => new Vec(a.x * k, a.y * k);
            public static Vec operator *(double k, Vec a) => new Vec(a.x * k, a.y * k);

            /// <summary>Division by zero gives None.</summary>
            public static FSharpOption<Vec> operator /(Vec a, double k) =>
                k == 0d ? null : FSharpOption<Vec>.Some(new Vec(a.x / k, a.y / k));

            /// <summary>
            /// double.Equals treats NaN as equal to NaN, while the comparer overload below uses ==,
            /// under which NaN never equals itself.
            /// </summary>
            public bool Equals(Vec obj) => obj != null && x.Equals(obj.x) && y.Equals(obj.y);
            public override bool Equals(object obj) => Equals(obj as Vec);
            public bool Equals(object obj, IEqualityComparer comp) => obj is Vec v && x == v.x && y == v.y;
            public override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            /// <summary>
            /// The result depends on both components, with y's hash shifted and added before x's
            /// hash is folded in.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                int num = y.GetHashCode();
                return -1640531527 + (x.GetHashCode() + ((num << 6) + (num >> 2)));
            }

            /// <summary>
            /// Orders by x first and uses y only to break ties, so (1, 5) sorts before (2, 0); any
            /// Vec sorts after null.
            /// </summary>
            public int CompareTo(Vec obj)
            {
                if (obj == null) return 1;
                int c = x.CompareTo(obj.x);
                return c != 0 ? c : y.CompareTo(obj.y);
            }

            /// <summary>
            /// A non-Vec argument makes the cast throw InvalidCastException, and a null argument
            /// returns 1.
            /// </summary>
            public int CompareTo(object obj) => CompareTo((Vec)obj);
            public int CompareTo(object obj, IComparer comp) => CompareTo((Vec)obj);
            public override string ToString() => $"{{ X = {x}; Y = {y} }}";
        }

        public static Vec vec(double x, double y) => new Vec(x, y);

        /// <summary>
        /// Each integer component becomes the matching double, e.g. (3, -4) becomes (3.0, -4.0).
        /// </summary>
        public static Vec toVec(VecI v) => new Vec(v.x, v.y);

        /// <summary>
        /// Gives the same result as toVec.
        /// </summary>
        public static Vec toFloat(VecI v) => toVec(v);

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
            internal readonly QuadTreeRect<QuadTreeContainer<T>> quadTreeRect;

            public QuadTree(QuadTreeRect<QuadTreeContainer<T>> quadTreeRect)
            {
                this.quadTreeRect = quadTreeRect;
            }

            /// <summary>
            /// Two wrappers are equal only when they hold the very same tree instance, so separate
            /// trees with identical contents compare unequal.
            /// </summary>
            public bool Equals(QuadTree<T> obj) => obj != null && ReferenceEquals(quadTreeRect, obj.quadTreeRect);
            public override bool Equals(object obj) => Equals(obj as QuadTree<T>);
            public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as QuadTree<T>);
            /// <summary>
            /// A null tree hashes to 0; otherwise the tree's own hash is used, which matches the
            /// reference test in Equals.
            /// </summary>
            public override int GetHashCode() => quadTreeRect == null ? 0 : quadTreeRect.GetHashCode();
            public int GetHashCode(IEqualityComparer comp) => GetHashCode();
        }
    }
}
