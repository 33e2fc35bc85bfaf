/*
 * Wraps a rectangle quad tree so items can be looked up by area. init pairs each item with its
 * bounds and sizes the root to the union of them all, or to an empty rectangle for no items. find
 * queries an axis-aligned box. findInCircle first queries the circle's bounding square, then keeps
 * an item only when the point of its rectangle nearest the center lies within the radius. That
 * nearest point is the center clamped into the rectangle, so a center inside a rectangle gives
 * distance 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.FSharp.Core;
using QuadTrees.QTreeRect;
using static Telnobex.Geometry.DomainTypes;
using V = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.Geometry
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class QuadTree
    {
        /// <summary>A tree over the items, its root covering all their rectangles.</summary>
        public static QuadTree<T> init<T>(FSharpFunc<T, RectangleF> bounds, IEnumerable<T> items)
        {
            var containers = items.Select(item => new QuadTreeContainer<T>(item, bounds.Invoke(item))).ToList();
            // Aggregate without a seed throws on an empty list, hence the separate empty case.
            var root = containers.Count == 0 ? RectangleF.Empty : containers.Select(c => c.Rect).Aggregate(RectangleF.Union);
            var tree = new QuadTreeRect<QuadTreeContainer<T>>(root);
            tree.AddRange(containers);
            return new QuadTree<T>(tree);
        }

        public static QuadTree<T> empty<T>() => new QuadTree<T>(new QuadTreeRect<QuadTreeContainer<T>>(RectangleF.Empty));

        /// <summary>The items whose rectangles touch the rectangle between the two corners.</summary>
        public static IEnumerable<T> find<T>(V corner1, V corner2, QuadTree<T> tree)
        {
            double x = Math.Min(corner1.x, corner2.x), y = Math.Min(corner1.y, corner2.y);
            // Sorting the corners accepts any two opposite corners: (5,2) and (1,4) give x 1, y 2,
            // width 4, height 2.
            var area = new RectangleF((float)x, (float)y, (float)(Math.Max(corner1.x, corner2.x) - x), (float)(Math.Max(corner1.y, corner2.y) - y));
            return tree.quadTreeRect.GetObjects(area).Select(c => c.Item);
        }

        /// <summary>The items whose rectangles touch the circle.</summary>
        public static IEnumerable<T> findInCircle<T>(V center, double radius, QuadTree<T> tree) =>
            tree.quadTreeRect.GetObjects(Circle.boundingRectangleF(center, radius))
                .Where(c => Vec.distance(center, new V(Math.Clamp(center.x, c.Rect.Left, c.Rect.Right), Math.Clamp(center.y, c.Rect.Top, c.Rect.Bottom))) <= radius)
                .Select(c => c.Item);
    }
}
