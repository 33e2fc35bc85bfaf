/*
 * Advances a flying body by one frame. update turns it toward the first node of its previous path,
 * or toward its dest. It sets a speed that rises or falls by acceleration, and moves it forward
 * along its facing. It adds the repulsion push from overlapping units, then clamps the result to
 * the map for flying bodies or corrects it against walls for the others. A body within targetDelta
 * of its dest switches to Stop. goTo, stop and hold only replace dest and clear the path, which
 * update then recomputes.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Telnobex;
using static Telnobex.Common.DomainTypes;
using Telnobex.Extensions;
using static Telnobex.Geometry.DomainTypes;
using Telnobex.Behavior;
using static Telnobex.Behavior.DomainTypes;
using IWorld = Telnobex.DomainTypes.IWorld;
using Telnobex.Environment;
using Telnobex.Presentation;
using PDU = Telnobex.Presentation.DomainTypes;

namespace Telnobex.Behavior
{
    public static partial class FlyingBody
    {
        /// <summary>
        /// Arrival radius tested against the new position at the end of update.
        /// </summary>
        public static double targetDelta
        {
            get
            {
                return StartupCode.Behavior.FlyingBody.HalfExtent;
            }
        }

        public static DomainTypes.FlyingBody update(UpdateInfo info, IWorld world, DomainTypes.FlyingBody @this)
        {
            double deltaTime = info.dt;
            // Null unless the dest is a position; Stop and Hold leave it null.
            var destPos = @this.dest as DomainTypes.Detail.Dest.Pos;
            // A path is only searched for non-flying bodies heading to a position. Flying bodies
            // keep a null path and fly straight.
            FSharpOption<FSharpList<Vec>> path = @this.flying || destPos == null ? null : WorldMap.findPath(@this.pos, destPos.item, world.Map);
            double rotation;
            double angularVelocity;
            // With no position dest, rotation and angular speed stay as they are. Otherwise the
            // body turns toward the head of the previous frame's path, or toward dest when that
            // path is None or empty.
            Tuple<double, double> tup = destPos == null ? 
                new Tuple<double, double>(@this.rotation, @this.angularSpeed) : 
                Detail.rotationAndAngularVelocity(
                @this.rotation,
                @this.angularSpeed,
                @this.angularAcceleration,
                deltaTime,
                OptionModule.DefaultValue(destPos.item, OptionModule.Bind<FSharpList<Vec>, Vec>(new HeadOption(), @this.path)) - @this.pos);
            rotation = tup.Item1;
            angularVelocity = tup.Item2;
            // Hold gives no push. While moving, the repulsion is truncated with the current speed
            // as limit; when stopped, with maxSpeed as limit.
            Vec velocity = (@this.dest is DomainTypes.Detail.Dest._Hold) ?
                Vec.Zero :
                Telnobex.Geometry.Vec.truncate(!(@this.dest.Equals(DomainTypes.Detail.Dest.Stop)) ? @this.speed : @this.maxSpeed,
                Common.desinkVelocity(info, world, @this.desinkVelocity, @this.thisUnit));
            // nextSpeed sees the old speed. The copy built next carries the new speed, so this
            // frame's forward step already uses it.
            double speed = Detail.nextSpeed(deltaTime, @this);
            // nextPos returns a position: the old pos moved along the old rotation by speed * dt.
            Vec rotatedVelocity = Detail.nextPos(deltaTime,
                new DomainTypes.FlyingBody(
                    @this.thisUnit,
                    @this.pos,
                    @this.dest,
                    @this.rotation,
                    @this.path,
                    @this.maxSpeed,
                    speed,
                    @this.acceleration,
                    @this.angularSpeed,
                    @this.angularAcceleration,
                    @this.radius,
                    @this.desinkVelocity,
                    @this.flying));
            Vec displacement = velocity * deltaTime;
            // The push is added on top of the forward movement before any wall or map correction.
            Vec newPosWithoutCorrection = displacement + rotatedVelocity;
            // Flying bodies ignore walls and are only kept inside the map size. Others are pushed
            // out of wall edges by courseCorrect.
            Vec newPos = @this.flying ? Telnobex.Geometry.Vec.clampToSize(WorldMap.size.Invoke(world.Map)).Invoke(newPosWithoutCorrection) :
                Common.courseCorrect(world.Map, @this.radius, @this.pos, deltaTime, newPosWithoutCorrection);

            // Stored as desinkVelocity, so next frame's desinkVelocity folds from this push.
            Vec newVelocity = velocity;
            // Arrival turns a Pos dest into Stop, after which shouldAccelerate is false and the
            // body slows to 0.
            DomainTypes.Detail.Dest newDest = destPos != null && Telnobex.Geometry.Vec.inProximity(newPos, targetDelta, destPos.item) ? DomainTypes.Detail.Dest.Stop : @this.dest;

            // The path stored here is the one searched this frame. The next frame steers by its
            // head.
            return new DomainTypes.FlyingBody(
                @this.thisUnit,
                newPos,
                newDest,
                rotation,
                path,
                @this.maxSpeed,
                speed,
                @this.acceleration,
                angularVelocity,
                @this.angularAcceleration,
                @this.radius,
                newVelocity,
                @this.flying);
        }

        /// <summary>
        /// Draws nothing for Stop or Hold. Otherwise it draws the stored path, or a straight line
        /// from pos to dest when no path is stored.
        /// </summary>
        public static void render(Renderer renderer, DomainTypes.FlyingBody body)
        {
            if (body.dest is DomainTypes.Detail.Dest.Pos)
            {
                var pos = (DomainTypes.Detail.Dest.Pos)body.dest;
                renderer.paths.Add(new PDU.Path(
                    Color.wireframe, 
                    OptionModule.DefaultValue(FSharpList<Vec>.Cons(body.pos, FSharpList<Vec>.Cons(pos.item, FSharpList<Vec>.Empty)), body.path),
                    1f));
            }
        }

        /// <summary>
        /// Position orders go through withDest, so the new dest always starts with no path.
        /// </summary>
        public static DomainTypes.FlyingBody goTo(Vec pos, DomainTypes.FlyingBody b) => Detail.withDest(DomainTypes.Detail.Dest.NewPos(pos), b);

        public static DomainTypes.FlyingBody stop(DomainTypes.FlyingBody b) => Detail.withDest(DomainTypes.Detail.Dest.Stop, b);

        public static DomainTypes.FlyingBody hold(DomainTypes.FlyingBody b) => Detail.withDest(DomainTypes.Detail.Dest.Hold, b);

        /// <summary>
        /// Getter and setter pair for pos, taken from the startup holder class.
        /// </summary>
        public static Tuple<FSharpFunc<DomainTypes.FlyingBody, Vec>, FSharpFunc<Vec, FSharpFunc<DomainTypes.FlyingBody, DomainTypes.FlyingBody>>> pos
        {
            get
            {
                return StartupCode.Behavior.FlyingBody.PositionAccessors;
            }
        }

        [Serializable()]
        [RequireQualifiedAccess()]
        public partial class Detail
        {
            /// <summary>
            /// Decides between speeding up and slowing down in nextSpeed.
            /// </summary>
            public static bool shouldAccelerate(DomainTypes.FlyingBody @this)
            {
                DomainTypes.Detail.Dest destination = @this.dest;
                if (destination.IsStop || destination.IsHold)
                {
                    return false;
                }
                // Any dest that is neither Stop nor Hold is cast to Pos here.
                Vec target = ((DomainTypes.Detail.Dest.Pos)destination).item;
                double distance = Telnobex.Geometry.Vec.distance(@this.pos, target);
                // With speed above 0 the test reduces to speed² < acceleration * distance.
                // Example: acceleration 100 and speed 50 give a threshold of 2500. At distance 30
                // (3000) it keeps accelerating; at distance 20 (2000) it brakes.
                if (@this.speed > 0.0)
                {
                    double ratio = distance / @this.acceleration;
                    double travelTime = distance / @this.speed;
                    return ratio < travelTime * travelTime;
                }
                // From standstill it only starts when the target is farther than acceleration *
                // 0.016², which is 0.0256 for acceleration 100.
                return distance > @this.acceleration * (0.016 * 0.016);
            }

            /// <summary>
            /// A new order drops the old path.
            /// </summary>
            internal static DomainTypes.FlyingBody withDest(DomainTypes.Detail.Dest dest, DomainTypes.FlyingBody b) =>
                new DomainTypes.FlyingBody(b.thisUnit, b.pos, dest, b.rotation, null, b.maxSpeed, b.speed, b.acceleration, b.angularSpeed, b.angularAcceleration, b.radius, b.desinkVelocity, b.flying);

            /// <summary>
            /// Turns toward toTarget: the angular speed changes by at most angularAcceleration * dt
            /// toward the speed from which the turn can still brake in time, and a turn that would
            /// pass the target angle ends on it with no angular speed left.
            /// </summary>
            public static Tuple<double, double> rotationAndAngularVelocity(double rotation, double angularSpeed, double angularAcceleration, double dt, Vec toTarget)
            {
                // With nothing to turn toward, the angular speed is reset to 0 and the rotation
                // kept.
                if (toTarget.Equals(Vec.Zero))
                    return new Tuple<double, double>(rotation, 0.0);
                // IEEERemainder keeps the difference within half of Tau on either side, so the
                // body turns the shorter way.
                double diff = Math.IEEERemainder(Telnobex.Geometry.Vec.atan(toTarget) - rotation, global::Common.Tau);
                // The speed from which braking at angularAcceleration stops exactly on the target.
                // Example: acceleration 2 and diff 1 give 2.
                double wanted = Math.Sign(diff) * Math.Sqrt(2.0 * angularAcceleration * Math.Abs(diff));
                double maxChange = angularAcceleration * dt;
                // The angular speed moves toward wanted by no more than maxChange each frame.
                double velocity = angularSpeed + Math.Max(-maxChange, Math.Min(maxChange, wanted - angularSpeed));
                double turn = velocity * dt;
                // Snapping on overshoot stops the turn from oscillating around the target angle.
                if (Math.Sign(turn) == Math.Sign(diff) && Math.Abs(turn) >= Math.Abs(diff))
                    return new Tuple<double, double>(rotation + diff, 0.0);
                return new Tuple<double, double>(rotation + turn, velocity);
            }

            /// <summary>
            /// Speeds up toward maxSpeed while shouldAccelerate holds, otherwise slows down to 0.
            /// </summary>
            public static double nextSpeed(double dt, DomainTypes.FlyingBody @this) =>
                shouldAccelerate(@this)
                    ? Math.Min(@this.maxSpeed, @this.speed + @this.acceleration * dt)
                    : Math.Max(0.0, @this.speed - @this.acceleration * dt);

            /// <summary>
            /// Moves along the facing direction at the body's speed.
            /// </summary>
            public static Vec nextPos(double dt, DomainTypes.FlyingBody @this) =>
                @this.pos + Telnobex.Geometry.Vec.rotate(@this.rotation, new Vec(1.0, 0.0)) * (@this.speed * dt);
        }

        /// <summary>
        /// Gives the first node of a path, or None for an empty one, so update falls back to dest.
        /// </summary>
        [Serializable()]
        internal sealed class HeadOption : FSharpFunc<FSharpList<Vec> ,FSharpOption<Vec>>
        {
            [DebuggerNonUserCode()]
            internal HeadOption()
            {
            }

            public override FSharpOption<Vec> Invoke(FSharpList<Vec> list)
            {
                return ListModule.TryHead(list);
            }
        }

        /// <summary>
        /// Reads a flying body's position for the pos accessor pair.
        /// </summary>
        [Serializable()]
        internal sealed class FlyingPositionSelector : FSharpFunc<DomainTypes.FlyingBody, Vec>
        {
            [DebuggerNonUserCode()]
            internal FlyingPositionSelector()
            {
            }

            public override Vec Invoke(DomainTypes.FlyingBody x)
            {
                return x.pos;
            }
        }

        /// <summary>
        /// Returns a copy with only pos replaced. dest, path and speeds are kept, so movement
        /// continues from the new spot.
        /// </summary>
        [Serializable()]
        internal sealed class FlyingPositionSetter : OptimizedClosures.FSharpFunc<Vec, DomainTypes.FlyingBody, DomainTypes.FlyingBody>
        {
            [DebuggerNonUserCode()]
            internal FlyingPositionSetter()
            {
            }

            public override DomainTypes.FlyingBody Invoke(Vec f, DomainTypes.FlyingBody x)
            {
                return new DomainTypes.FlyingBody(
                    x.thisUnit,
                    f,
                    x.dest,
                    x.rotation,
                    x.path,
                    x.maxSpeed,
                    x.speed,
                    x.acceleration,
                    x.angularSpeed,
                    x.angularAcceleration,
                    x.radius,
                    x.desinkVelocity,
                    x.flying);
            }
        }
    }
}
