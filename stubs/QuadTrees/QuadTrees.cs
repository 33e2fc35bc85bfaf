// Stand-in for the QuadTrees NuGet package (v1.0.2 API), which the package feed here does not serve:
// a small working rectangle quadtree with only the members the game calls.
using System.Collections.Generic;
using System.Drawing;

namespace QuadTrees.QTreeRect
{
    public interface IRectQuadStorable
    {
        RectangleF Rect { get; }
    }

    public class QuadTreeRectNode<T, TQuery> where T : IRectQuadStorable
    {
        const int Capacity = 8, MaxDepth = 12;
        readonly RectangleF bounds;
        readonly int depth;
        readonly List<T> objects = new List<T>();
        QuadTreeRectNode<T, TQuery>[] children;

        public QuadTreeRectNode(RectangleF bounds, int depth = 0)
        {
            this.bounds = bounds;
            this.depth = depth;
        }

        static bool Contains(RectangleF outer, RectangleF inner) =>
            inner.Left >= outer.Left && inner.Right <= outer.Right && inner.Top >= outer.Top && inner.Bottom <= outer.Bottom;

        internal static bool Touches(RectangleF a, RectangleF b) =>
            a.Left <= b.Right && b.Left <= a.Right && a.Top <= b.Bottom && b.Top <= a.Bottom;

        public void Insert(T item)
        {
            if (children != null)
                foreach (var child in children)
                    if (Contains(child.bounds, item.Rect)) { child.Insert(item); return; }
            objects.Add(item);
            if (children == null && objects.Count > Capacity && depth < MaxDepth)
            {
                float w = bounds.Width / 2, h = bounds.Height / 2;
                children = new[]
                {
                    new QuadTreeRectNode<T, TQuery>(new RectangleF(bounds.X, bounds.Y, w, h), depth + 1),
                    new QuadTreeRectNode<T, TQuery>(new RectangleF(bounds.X + w, bounds.Y, w, h), depth + 1),
                    new QuadTreeRectNode<T, TQuery>(new RectangleF(bounds.X, bounds.Y + h, w, h), depth + 1),
                    new QuadTreeRectNode<T, TQuery>(new RectangleF(bounds.X + w, bounds.Y + h, w, h), depth + 1),
                };
                var old = objects.ToArray();
                objects.Clear();
                foreach (var o in old) Insert(o);
            }
        }

        public void GetObjects(RectangleF area, List<T> results)
        {
            foreach (var o in objects)
                if (Touches(o.Rect, area)) results.Add(o);
            if (children != null)
                foreach (var child in children)
                    if (Touches(child.bounds, area)) child.GetObjects(area, results);
        }
    }

    /// <summary>
    /// The root covers the bounds given at creation; items outside them stay in the root's own list.
    /// </summary>
    public class QuadTreeRect<T> : QuadTrees.Common.QuadTreeCommon<T, QuadTreeRectNode<T, RectangleF>, RectangleF> where T : IRectQuadStorable
    {
        public QuadTreeRect(RectangleF bounds) : base(new QuadTreeRectNode<T, RectangleF>(bounds)) { }

        public override List<T> GetObjects(RectangleF area)
        {
            var results = new List<T>();
            root.GetObjects(area, results);
            return results;
        }
    }
}

namespace QuadTrees.Common
{
    using QuadTrees.QTreeRect;

    public abstract class QuadTreeCommon<T, TNode, TQuery> where T : IRectQuadStorable where TNode : QuadTreeRectNode<T, TQuery>
    {
        protected readonly TNode root;
        protected QuadTreeCommon(TNode root) { this.root = root; }

        public void Add(T item) => root.Insert(item);

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items) root.Insert(item);
        }

        public abstract List<T> GetObjects(TQuery area);
    }
}
