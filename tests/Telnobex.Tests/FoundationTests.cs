/*
 * Checks the F# foundation helpers from C#: clamping, vector and integer-vector arithmetic, the
 * quadtree over points, segment rasterising, mesh outlines and the list diff. Each test calls the
 * F# module functions directly and compares the results with values worked out by hand. F# options
 * come back as null for None.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;
using DiffResult = Telnobex.Extensions.DomainTypes.DiffResult<string>;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Tests
{
    public class FoundationTests
    {
        static Vec V(double x, double y) => Telnobex.Geometry.DomainTypes.vec(x, y);

        [Fact]
        public void ClampRefusesUpperBelowLowerAndClampsBothWays()
        {
            // clamp takes the lower bound first. Building it with the bounds reversed throws
            // before any value is clamped.
            Assert.Throws<ArgumentException>(() => global::Common.clamp(10, 0));
            var clamp = global::Common.clamp(0, 10);
            Assert.Equal(10, clamp.Invoke(15));
            Assert.Equal(0, clamp.Invoke(-3));
            Assert.Equal(7, clamp.Invoke(7));
        }

        [Fact]
        public void ClampToSizeKeepsPositionsOnTheMap()
        {
            // Each coordinate is held between 0 and the size: x 130 drops to 100 and y -5 rises to
            // 0.
            Assert.Equal(V(100, 0), Telnobex.Geometry.Vec.clampToSize(V(100, 50)).Invoke(V(130, -5)));
        }

        [Fact]
        public void VecIDistanceAndRectangleArea()
        {
            Assert.Equal(5f, Telnobex.Common.VecI.distance(new VecI(3, 4), new VecI(0, 0)));
            // The area is 12 = 3 × 4 from the second vector; the first, (9, 9), does not enter it.
            Assert.Equal(12, Telnobex.Common.RectangleI.area(new VecI(9, 9), new VecI(3, 4)));
            var r = Telnobex.Common.RectangleI.enlarge(new VecI(4, 1), new VecI(2, 3));
            Assert.Equal(Tuple.Create(new VecI(2, 1), new VecI(3, 3)), r);
        }

        [Fact]
        public void VecDivisionByZeroIsNone()
        {
            // Division gives an F# option: None for a zero divisor, seen here as null, and Some
            // otherwise. normalize leaves the zero vector as it is.
            Assert.Null(V(1, 2) / 0d);
            Assert.Equal(V(0.5, 1), (V(1, 2) / 2d).Value);
            Assert.Equal(Vec.Zero, Telnobex.Geometry.Vec.normalize(Vec.Zero));
        }

        [Fact]
        public void QuadTreeFindsByRectangleAndCircle()
        {
            // A 10 × 10 grid of points 10 apart, from (0, 0) to (90, 90).
            var points = Enumerable.Range(0, 100).Select(i => V(i % 10 * 10, i / 10 * 10)).ToList();
            // Each point is stored by the bounding rectangle of a circle of radius 1 around it.
            var tree = Telnobex.Geometry.QuadTree.init(FSharpFunc<Vec, System.Drawing.RectangleF>.FromConverter(p => Telnobex.Geometry.Circle.boundingRectangleF(p, 1)), points);
            // Between (5, 5) and (25, 25) lie coordinates 10 and 20 on each axis, giving four
            // points. The rectangles of points at 0 end at 1 and those at 30 start at 29, so both
            // miss the area.
            var inRect = Telnobex.Geometry.QuadTree.find(V(25, 25), V(5, 5), tree).ToList();
            Assert.Equal(new[] { V(10, 10), V(10, 20), V(20, 10), V(20, 20) }.OrderBy(v => v), inRect.OrderBy(v => v));
            // Within 10 of (50, 50) lie the centre and its four grid neighbours. The diagonal (60,
            // 60) is about 14.1 away and is left out.
            var inCircle = Telnobex.Geometry.QuadTree.findInCircle(V(50, 50), 10, tree).ToList();
            Assert.Equal(5, inCircle.Count);
            Assert.DoesNotContain(V(60, 60), inCircle);
        }

        [Fact]
        public void SegmentToPixelsCoversEveryCellItCrosses()
        {
            var cells = Telnobex.Geometry.Segment.toPixels(V(0.5, 0.5), V(2.5, 1.5)).ToList();
            Assert.Equal(new VecI(0, 0), cells.First());
            Assert.Equal(new VecI(2, 1), cells.Last());
            Assert.Equal(4, cells.Count);
        }

        [Fact]
        public void OutlineOfASquareIsItsFourSides()
        {
            var a = V(0, 0); var b = V(1, 0); var c = V(1, 1); var d = V(0, 1);
            // Two triangles share the diagonal a–c. Of their six edges the shared one, in either
            // direction, is dropped, leaving the four sides.
            var edges = Telnobex.Geometry.Mesh.outline(ListModule.OfArray(new[] { Tuple.Create(a, b, c), Tuple.Create(a, c, d) })).ToList();
            Assert.Equal(4, edges.Count);
            Assert.DoesNotContain(edges, e => e.Equals(Tuple.Create(c, a)) || e.Equals(Tuple.Create(a, c)));
        }

        [Theory]
        [InlineData("abc", "abc")]
        [InlineData("abc", "axbyc")]
        [InlineData("abcd", "bd")]
        [InlineData("", "xy")]
        [InlineData("ab", "ba")]
        public void DiffAppliedLastToFirstTurnsOldIntoNew(string oldText, string newText)
        {
            FSharpList<string> Chars(string s) => ListModule.OfSeq(s.Select(ch => ch.ToString()));
            var similar = FSharpFunc<string, FSharpFunc<string, bool>>.FromConverter(x => FSharpFunc<string, bool>.FromConverter(y => x == y));
            var nodes = oldText.Select(ch => ch.ToString()).ToList();
            // Changes are applied in reverse of the order diff returns them. Removed carries an
            // index; Added carries an index and the value to insert there.
            foreach (var change in Telnobex.Extensions.List.diff(Chars(oldText), Chars(newText), similar).Reverse())
            {
                if (change is DiffResult.Removed removed) nodes.RemoveAt(removed.Item);
                else { var added = (DiffResult.Added)change; nodes.Insert(added.Item1, added.Item2); }
            }
            Assert.Equal(newText, string.Concat(nodes));
        }
    }
}
