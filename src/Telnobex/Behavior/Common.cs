/*
 * Supplies the movement rules shared by flying and ground bodies. desinkVelocity gathers the
 * overlapping collidable units around a unit and folds a repulsion from each into a push velocity.
 * courseCorrect moves a proposed position out of the map's wall edges. First it resolves the
 * nearby segments the circle overlaps, then the corners still inside its radius. The nested
 * FSharpFunc classes are the closures these two methods pass to the F# Seq functions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Telnobex;
using static Telnobex.Geometry.DomainTypes;
using Telnobex.Extensions;
using static Telnobex.Common.DomainTypes;
using Telnobex.Behavior;
using DU = Telnobex.DomainTypes;
using Telnobex.Environment;
using static Telnobex.DomainTypes;

namespace Telnobex.Behavior
{
    public static partial class Common
    {
        /// <summary>
        /// Returns Vec.Zero rather than the given velocity when nothing overlaps. A stored push
        /// therefore drops to zero as soon as the unit is clear.
        /// </summary>
        public static Vec desinkVelocity(UpdateInfo info, DU.IWorld world, Vec velocity, DU.IUnit @this)
        {
            // Keeps only other units that carry the Collidable tag, overlap this unit's circle,
            // and share its Flying status. A flying unit and a ground unit never push each other.
            FSharpFunc<DU.IUnit, bool> func = new CollidableOtherTest(@this);
            IEnumerable<DU.IUnit> source = Microsoft.FSharp.Collections.SeqModule.Filter<DU.IUnit>(func,
                world.Find(@this.Pos, @this.Radius));

            // The result is null (None) when the filtered sequence is empty. That null decides
            // between folding and returning zero.
            var presense = Seq.tryNotEmpty(source);

            // Starts from the incoming velocity, so each overlapping unit adds its push on top of
            // the previous frame's push.
            return presense != null ?
                Microsoft.FSharp.Collections.SeqModule.Fold<DU.IUnit, Vec>(
                    new RepulsionAccumulator(info, @this),
                velocity,
                presense.Value) : Vec.Zero;
        }

        /// <summary>
        /// Pushes a body of this radius moving from pos to newPos out of the map's wall edges: off
        /// each segment it overlaps between the ends, then off each edge corner within its radius.
        /// </summary>
        public static Vec courseCorrect(DU.WorldMap map, double radius, Vec pos, double dt, Vec newPos)
        {
            // Only edges whose points the quadtree finds near newPos are examined. Each edge is an
            // F# list of points forming a polyline.
            IEnumerable<FSharpList<Vec>> edges = Telnobex.Geometry.QuadTree.findInCircle(newPos, radius, map.edges);
            // Splits each edge into consecutive point pairs, and keeps the pairs whose middle part
            // the circle at newPos overlaps.
            IEnumerable<Tuple<Vec, Vec>> segments = SeqModule.Filter(new SegmentCollisionTest(radius, newPos), SeqModule.Collect<FSharpList<Vec>, IEnumerable<Tuple<Vec, Vec>>, Tuple<Vec, Vec>>(new SegmentPairFactory(), edges));
            // Corners are all points of the found edges within radius of newPos. Both filters test
            // against newPos, not against the running corrected value.
            IEnumerable<Vec> corners = SeqModule.Filter(new ProximityFilter(radius, newPos), SeqModule.Collect<FSharpList<Vec>, FSharpList<Vec>, Vec>(new IdentityList(), edges));
            Vec corrected = newPos;
            foreach (Tuple<Vec, Vec> segment in segments)
            {
                // Projects the current position onto the segment's line. For segment (0,0)-(10,0),
                // radius 2 and newPos (5,1), closest is (5,0), away is (0,1), and corrected
                // becomes (5,2).
                Vec along = Telnobex.Geometry.Vec.normalize(segment.Item2 - segment.Item1);
                Vec offset = corrected - segment.Item1;
                Vec closest = segment.Item1 + along * (offset.x * along.x + offset.y * along.y);
                Vec away = Telnobex.Geometry.Vec.normalize(corrected - closest);
                // If the centre lies exactly on the line, the push direction cannot come from
                // corrected. The side the body came from (pos) is used instead.
                if (away.Equals(Vec.Zero)) away = Telnobex.Geometry.Vec.normalize(pos - closest);
                corrected = closest + away * radius;
            }
            // Corners run after the segments, so each corner pushes against the position that the
            // segment pass left.
            foreach (Vec corner in corners)
            {
                Vec away = Telnobex.Geometry.Vec.normalize(corrected - corner);
                // A corner exactly at the centre gives a zero direction and is skipped. A corner
                // already at radius or beyond leaves the position unchanged.
                if (Telnobex.Geometry.Vec.distance(corrected, corner) < radius && !away.Equals(Vec.Zero))
                    corrected = corner + away * radius;
            }
            return corrected;
        }

        /// <summary>
        /// Used as the filter predicate for corners. It is true when the point lies within radius
        /// of pos.
        /// </summary>
        [Serializable()]
        internal sealed class ProximityFilter : FSharpFunc<Vec, bool>
        {
            public double radius;

            public Vec pos;

            [DebuggerNonUserCode()]
            internal ProximityFilter(double radius, Vec pos)
            {
                this.radius = radius;
                this.pos = pos;
            }

            public override bool Invoke(Vec point)
            {
                return Telnobex.Geometry.Vec.inProximity(pos, radius, point);
            }
        }

        /// <summary>
        /// Lets Seq.collect flatten the edge lists into one sequence of all their points.
        /// </summary>
        [Serializable()]
        internal sealed class IdentityList : FSharpFunc<FSharpList<Vec>, FSharpList<Vec>>
        {
            [DebuggerNonUserCode()]
            internal IdentityList()
            {
            }

            public override FSharpList<Vec> Invoke(FSharpList<Vec> x)
            {
                return x;
            }
        }

        /// <summary>
        /// True when the circle at pos with this radius overlaps the segment between its two end
        /// points.
        /// </summary>
        [Serializable()]
        internal sealed class SegmentCollisionTest : FSharpFunc<Tuple<Vec, Vec>, bool>
        {
            public double radius;

            public Vec pos;

            [DebuggerNonUserCode()]
            internal SegmentCollisionTest(double radius, Vec pos)
            {
                this.radius = radius;
                this.pos = pos;
            }

            public override bool Invoke(Tuple<Vec, Vec> segment)
            {
                return Telnobex.Geometry.Circle.collidesWithMiddleOfSegment(segment.Item1, segment.Item2, pos, radius);
            }
        }

        /// <summary>
        /// Pairs consecutive points, so [a; b; c] gives (a,b) and (b,c). An edge with fewer than
        /// two points gives no segments.
        /// </summary>
        [Serializable()]
        internal sealed class SegmentPairFactory : FSharpFunc<FSharpList<Vec>, IEnumerable<Tuple<Vec, Vec>>>
        {
            [DebuggerNonUserCode()]
            internal SegmentPairFactory()
            {
            }

            public override IEnumerable<Tuple<Vec, Vec>> Invoke(FSharpList<Vec> edge) => SeqModule.Pairwise(edge);
        }

        [Serializable()]
        internal sealed partial class CollidableOtherTest : FSharpFunc<DU.IUnit, bool>
        {
            /// <summary>
            /// The unit whose neighbours are being tested. It is compared by F# generic equality so
            /// that it is never counted against itself.
            /// </summary>
            public DU.IUnit @this;

            internal CollidableOtherTest(DU.IUnit @this)
            {
                this.@this = @this;
            }

            public override bool Invoke(DU.IUnit unit)
            {
                // Circles touching exactly, with the distance equal to the radius sum, still count
                // as overlapping.
                if (!Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<DU.IUnit>(unit, this.@this)
                    && unit.Tags.Contains(DU.Tag.Collidable)
                    && Telnobex.Geometry.Vec.length(unit.Pos - this.@this.Pos) <= unit.Radius + this.@this.Radius)
                {
                    bool thisFlying = this.@this.Tags.Contains(Telnobex.DomainTypes.Tag.Flying);
                    bool unitFlying = unit.Tags.Contains(Telnobex.DomainTypes.Tag.Flying);
                    return thisFlying == unitFlying;
                }
                return false;
            }
        }

        [Serializable()]
        internal sealed partial class RepulsionAccumulator : OptimizedClosures.FSharpFunc<Vec, Telnobex.DomainTypes.IUnit, Vec>
        {
            /// <summary>
            /// Provides dt for scaling and the random source for the zero-distance case.
            /// </summary>
            public Telnobex.Common.DomainTypes.UpdateInfo info;
            public Telnobex.DomainTypes.IUnit @this;

            internal RepulsionAccumulator(Telnobex.Common.DomainTypes.UpdateInfo info, Telnobex.DomainTypes.IUnit @this)
            {
                this.info = info;
                this.@this = @this;
            }

            /// <summary>
            /// Fold step: takes the push built so far and one overlapping unit, and returns the
            /// push with this unit's repulsion added.
            /// </summary>
            public override Vec Invoke(Vec velocity, Telnobex.DomainTypes.IUnit other)
            {
                // The direction points from this unit toward the other. Subtracting it below
                // pushes this unit away.
                Vec direction = Telnobex.Geometry.Vec.normalize(other.Pos - this.@this.Pos);
                double distance = Telnobex.Geometry.Vec.distance(this.@this.Pos, other.Pos);
                // At zero distance the direction is undefined, so a value from info.random is used as
                // the strength. Otherwise strength is 50000 / distance²; at distance 10 that is
                // 500, scaled by the frame time.
                double strength = distance == 0.0
                    ? info.random.Float() * 1.0
                    : 10000.0 / distance / distance * 5.0;
                // Example: starting from (0,0), with the other unit 10 units due east and dt
                // 0.016, strength is 500 and the result is (-8,0).
                return velocity - direction * strength * info.dt;
            }
        }
    }
}
