/*
 * Moves a ground body along a tile path. goTo sets a dest and clears the path. The first update
 * then builds the path with findPath, and later updates reuse the nodes left over from the
 * previous frame. Each update walks speed * dt along those nodes, adds the repulsion push, and
 * corrects the result against walls. Reaching the path's end, or coming within targetDelta of
 * dest, clears both dest and path. render and the pos accessor pair read the same immutable
 * record, and every change returns a new one.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Telnobex;
using static Telnobex.Geometry.DomainTypes;
using Telnobex.Extensions;
using Telnobex.Behavior;
using DU = Telnobex.DomainTypes;
using static Telnobex.Common.DomainTypes;
using Telnobex.Environment;
using Telnobex.Presentation;
using PDU = Telnobex.Presentation.DomainTypes;

namespace Telnobex.Behavior
{
    public static class GroundBody
    {
        /// <summary>
        /// Arrival radius, 10 units, checked against the corrected position in Detail.update.
        /// </summary>
        public static double targetDelta
        {
            get
            {
                return StartupCode.Behavior.GroundBody.HalfExtent;
            }
        }

        /// <summary>
        /// Adds a path to the renderer only when dest is Some, since Option.iter skips None.
        /// </summary>
        public static void render(Telnobex.Presentation.Renderer renderer, DomainTypes.GroundBody body)
        {
            FSharpFunc<Vec, Microsoft.FSharp.Core.Unit> f1 = new PathRenderer(renderer, body);
            OptionModule.Iterate<Vec>(f1, body.dest);
        }

        public static Tuple<FSharpFunc<DomainTypes.GroundBody, Vec>, FSharpFunc<Vec, FSharpFunc<DomainTypes.GroundBody, DomainTypes.GroundBody>>> pos
        {
            get
            {
                return StartupCode.Behavior.GroundBody.PositionAccessors;
            }
        }

        /// <summary>
        /// Heads for pos along a path found on the next update; goTo(b.pos, b) stops the body there.
        /// </summary>
        public static DomainTypes.GroundBody goTo(Vec pos, DomainTypes.GroundBody b) =>
            new DomainTypes.GroundBody(b.thisUnit, b.pos, FSharpOption<Vec>.Some(pos), b.rotation, null, b.speed, b.radius, b.desinkVelocity);

        /// <summary>
        /// Player-facing update always applies repulsion; Detail.update with false skips it.
        /// </summary>
        public static DomainTypes.GroundBody update(UpdateInfo info, DU.IWorld world, DomainTypes.GroundBody @this) =>
            Detail.update(true, info, world, @this);

        [CompilationMapping(SourceConstructFlags.Module)]
        public static class Detail
        {
            /// <summary>
            /// The path to dest without the centre of the tile the body stands on. It ends at dest
            /// itself when dest is traversable, else at the nearest traversable point found.
            /// </summary>
            internal static FSharpList<Vec> findPath(Vec pos, Vec dest, DU.WorldMap map)
            {
                // The centre of the tile containing pos, found by converting to map coordinates
                // and back.
                Vec origin = WorldMap.Detail.mapToWorld(WorldMap.Detail.worldToMap(pos));
                // An unreachable dest (None) becomes an empty list. On a non-traversable dest the
                // body then arrives on its first update.
                FSharpList<Vec> path = OptionModule.DefaultValue(FSharpList<Vec>.Empty, WorldMap.findPath(pos, dest, map));
                // Drops the node at the body's own tile centre so the body does not step back to
                // it first. Only an exact Equals match is removed.
                FSharpList<Vec> rest = ListModule.Filter(new NegatedPredicate(new OriginMatch(origin)), path);
                // For a traversable dest, any node equal to dest is removed and dest is appended
                // once. The path then ends exactly at dest, is never empty, and holds dest only
                // once.
                return WorldMap.traversable.Invoke(dest).Invoke(map)
                    ? ListModule.Append(ListModule.Filter(new InvertedPredicate(new OriginCheck(dest)), rest), FSharpList<Vec>.Cons(dest, FSharpList<Vec>.Empty))
                    : rest;
            }

            /// <summary>
            /// Walks the path at speed, dropping each node it reaches; at the path's end or within
            /// targetDelta of dest the body arrives and drops dest and path. With repulse, overlapping
            /// units push it aside.
            /// </summary>
            public static DomainTypes.GroundBody update(bool repulse, UpdateInfo info, DU.IWorld world, DomainTypes.GroundBody @this)
            {
                double dt = info.dt;
                // The repulsion is truncated with speed as its limit, so pushing never exceeds
                // walking speed.
                Vec push = repulse
                    ? Telnobex.Geometry.Vec.truncate(@this.speed, Common.desinkVelocity(info, world, @this.desinkVelocity, @this.thisUnit))
                    : Vec.Zero;
                Vec pos = @this.pos;
                double rotation = @this.rotation;
                FSharpOption<Vec> dest = @this.dest;
                FSharpOption<FSharpList<Vec>> path = null;
                if (dest != null)
                {
                    // A path is only searched when none is stored, which after goTo means the
                    // first update.
                    FSharpList<Vec> nodes = @this.path != null ? @this.path.Value : findPath(pos, dest.Value, world.Map);
                    double step = @this.speed * dt;
                    // Example: with speed 5 and dt 1 from (0,0), the nodes (3,0) and (3,10) lead
                    // to (3,0) with 2 left, then to (3,2) facing +y.
                    while (!nodes.IsEmpty && step > 0.0)
                    {
                        Vec toNode = nodes.Head - pos;
                        double distance = Telnobex.Geometry.Vec.length(toNode);
                        // A zero distance leaves the facing unchanged instead of taking an angle
                        // of a zero vector.
                        if (distance > 0.0) rotation = Telnobex.Geometry.Vec.atan(toNode);
                        if (distance > step)
                        {
                            pos = pos + Telnobex.Geometry.Vec.normalize(toNode) * step;
                            break;
                        }
                        pos = nodes.Head;
                        step -= distance;
                        nodes = nodes.Tail;
                    }
                    // The remaining nodes are stored even when empty, so the arrival test below
                    // can see the end of the path.
                    path = FSharpOption<FSharpList<Vec>>.Some(nodes);
                }
                // The walked position plus the push is corrected against walls, with the old pos
                // telling courseCorrect which side the body came from.
                Vec newPos = Common.courseCorrect(world.Map, @this.radius, @this.pos, dt, pos + push * dt);
                // path is Some here whenever dest is non-null, so reading path.Value is guarded by
                // the dest check.
                if (dest != null && (path.Value.IsEmpty || Telnobex.Geometry.Vec.inProximity(newPos, targetDelta, dest.Value)))
                {
                    dest = null;
                    path = null;
                }
                // The push becomes the stored desinkVelocity, the starting value for the next
                // frame's repulsion fold.
                return new DomainTypes.GroundBody(@this.thisUnit, newPos, dest, rotation, path, @this.speed, @this.radius, push);
            }
        }

        /// <summary>
        /// True for a node exactly equal to the tile centre; NegatedPredicate wraps it for the
        /// filter.
        /// </summary>
        [Serializable()]
        internal sealed class OriginMatch : FSharpFunc<Vec, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Vec origin;

            [DebuggerNonUserCode()]
            internal OriginMatch(Vec origin)
            {
                this.origin = origin;
            }

            public override bool Invoke(Vec v) => v.Equals(origin);
        }

        [Serializable()]
        internal sealed class NegatedPredicate : FSharpFunc<Vec, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Vec, bool> func1;

            [DebuggerNonUserCode()]
            internal NegatedPredicate(FSharpFunc<Vec, bool> func1)
            {
                this.func1 = func1;
            }

            /// <summary>
            /// Returns the opposite of the wrapped test, so Filter keeps the nodes that fail it.
            /// </summary>
            public override bool Invoke(Vec v) => !func1.Invoke(v);
        }

        /// <summary>
        /// Same exact-equality test as OriginMatch, used here with dest to strip existing copies of
        /// dest.
        /// </summary>
        [Serializable()]
        internal sealed class OriginCheck : FSharpFunc<Vec, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Vec origin;

            [DebuggerNonUserCode()]
            internal OriginCheck(Vec origin)
            {
                this.origin = origin;
            }

            public override bool Invoke(Vec v) => v.Equals(origin);
        }

        /// <summary>
        /// Same inversion as NegatedPredicate, wrapped around OriginCheck in findPath.
        /// </summary>
        [Serializable()]
        internal sealed class InvertedPredicate : FSharpFunc<Vec, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Vec, bool> func1;

            [DebuggerNonUserCode()]
            internal InvertedPredicate(FSharpFunc<Vec, bool> func1)
            {
                this.func1 = func1;
            }

            public override bool Invoke(Vec v) => !func1.Invoke(v);
        }

        [Serializable()]
        internal sealed class PathRenderer : FSharpFunc<Vec, Microsoft.FSharp.Core.Unit>
        {
            public Renderer renderer;

            public DomainTypes.GroundBody body;

            [DebuggerNonUserCode()]
            internal PathRenderer(Renderer renderer, DomainTypes.GroundBody body)
            {
                this.renderer = renderer;
                this.body = body;
            }

            /// <summary>
            /// Draws the remaining path nodes when a path is stored, otherwise a straight line from
            /// pos to dest.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(Vec dest)
            {
                renderer.paths.Add(new PDU.Path(
                        Color.wireframe,
                        OptionModule.DefaultValue(
                        FSharpList<Vec>.Cons(body.pos,
                        FSharpList<Vec>.Cons(dest,
                        FSharpList<Vec>.Empty)),
                        body.path),
                        1f));

                // Null is how F# represents unit, the result Option.iter expects.
                return null;
            }
        }

        /// <summary>
        /// Reads a ground body's position; it is paired with MoveToPosition in the startup holder.
        /// </summary>
        [Serializable()]
        internal sealed class PositionSelector : FSharpFunc<DomainTypes.GroundBody, Vec>
        {
            [DebuggerNonUserCode()]
            internal PositionSelector()
            {
            }

            public override Vec Invoke(DomainTypes.GroundBody x)
            {
                return x.pos;
            }
        }

        [Serializable()]
        internal sealed class MoveToPosition : OptimizedClosures.FSharpFunc<Vec, DomainTypes.GroundBody, DomainTypes.GroundBody>
        {
            [DebuggerNonUserCode()]
            internal MoveToPosition()
            {
            }

            /// <summary>
            /// Replaces only pos. dest and the stored path are kept, so the body walks the
            /// remaining nodes from the new spot.
            /// </summary>
            public override DomainTypes.GroundBody Invoke(Vec f, DomainTypes.GroundBody x)
            {
                return new DomainTypes.GroundBody(
                    x.thisUnit,
                    f,
                    x.dest,
                  x.rotation,
                  x.path,
                  x.speed,
                  x.radius,
                    x.desinkVelocity);
            }
        }
    }
}
