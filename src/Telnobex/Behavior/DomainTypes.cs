/*
 * Defines the immutable records and tagged unions that the behavior code passes between frames.
 * FlyingBody and GroundBody hold a unit's movement state; their update functions never modify a
 * body but build a new one each frame. StateMachine, WaitWithTimeoutResult and Dest are unions:
 * each keeps an integer Tag, the IsX properties compare it with constants in a nested Tags class,
 * and subclasses carry any payload. Cases without a payload are shared static instances.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using IUnit = Telnobex.DomainTypes.IUnit;

namespace Telnobex.Behavior
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class DomainTypes
    {
        public interface IWithDt
        {
            double Dt { get; }
        }

        /// <summary>
        /// Value: finished with a result and the effects emitted since the last step. Wait: suspended
        /// until the next step, holding the effects emitted before it and the continuation that
        /// takes that step's state.
        /// </summary>
        [Serializable]
        public abstract class StateMachine<TResult, TState, TEffect>
        {
            public static class Tags
            {
                public const int Value = 0;
                public const int Wait = 1;
            }

            /// <summary>
            /// Set once by the constructor; each subclass passes its own Tags constant, so the tag
            /// always matches the subclass and IsValue and IsWait can read the tag alone.
            /// </summary>
            public int Tag { get; }

            /// <summary>
            /// Being internal, this constructor keeps derivation inside this assembly.
            /// </summary>
            internal StateMachine(int tag) { Tag = tag; }

            public bool IsValue => Tag == Tags.Value;
            public bool IsWait => Tag == Tags.Wait;

            public static StateMachine<TResult, TState, TEffect> NewValue(TResult item1, FSharpList<TEffect> item2) => new Value(item1, item2);

            /// <summary>
            /// NewWait is internal and Wait is internal, so code outside this assembly can build
            /// finished machines but not suspended ones.
            /// </summary>
            internal static StateMachine<TResult, TState, TEffect> NewWait(FSharpList<TEffect> item1, FSharpFunc<TState, StateMachine<TResult, TState, TEffect>> item2) => new Wait(item1, item2);

            [Serializable]
            public class Value : StateMachine<TResult, TState, TEffect>
            {
                internal readonly TResult item1;
                internal readonly FSharpList<TEffect> item2;
                internal Value(TResult item1, FSharpList<TEffect> item2) : base(Tags.Value) { this.item1 = item1; this.item2 = item2; }
                public TResult Item1 => item1;
                public FSharpList<TEffect> Item2 => item2;
            }

            [Serializable]
            internal class Wait : StateMachine<TResult, TState, TEffect>
            {
                internal readonly FSharpList<TEffect> item1;
                /// <summary>
                /// Calling this with the next step's state gives the next machine, which is again
                /// either a Wait or a Value.
                /// </summary>
                internal readonly FSharpFunc<TState, StateMachine<TResult, TState, TEffect>> item2;
                internal Wait(FSharpList<TEffect> item1, FSharpFunc<TState, StateMachine<TResult, TState, TEffect>> item2) : base(Tags.Wait) { this.item1 = item1; this.item2 = item2; }
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class FlyingBody
        {
            internal IUnit thisUnit;
            internal Vec pos;
            /// <summary>
            /// FlyingBody.update replaces a Pos goal with Stop once the new position is within
            /// targetDelta of it.
            /// </summary>
            internal Detail.Dest dest;
            internal double rotation;
            /// <summary>
            /// Null means no route. withDest clears it on every new order, and update refills it
            /// from the map only for non-flying bodies heading to a Pos.
            /// </summary>
            internal FSharpOption<FSharpList<Vec>> path;
            /// <summary>
            /// nextSpeed never raises speed above this, and under a Stop order it also caps the
            /// neighbour push.
            /// </summary>
            internal double maxSpeed;
            internal double speed;
            internal double acceleration;
            internal double angularSpeed;
            internal double angularAcceleration;
            internal double radius;
            /// <summary>
            /// The push velocity from the last frame; desinkVelocity folds this frame's repulsion
            /// onto it, or resets it to zero when no neighbour overlaps.
            /// </summary>
            internal Vec desinkVelocity;
            /// <summary>
            /// When true, update skips path-finding and only clamps the position to the map size
            /// instead of correcting it against the walls.
            /// </summary>
            internal bool flying;

            /// <summary>
            /// The parameters follow the field order, and the copies in FlyingBody.cs pass every
            /// field positionally, so reordering them here would silently swap values of the same
            /// type.
            /// </summary>
            public FlyingBody(IUnit thisUnit, Vec pos, Detail.Dest dest, double rotation, FSharpOption<FSharpList<Vec>> path, double maxSpeed, double speed, double acceleration, double angularSpeed, double angularAcceleration, double radius, Vec desinkVelocity, bool flying)
            {
                this.thisUnit = thisUnit;
                this.pos = pos;
                this.dest = dest;
                this.rotation = rotation;
                this.path = path;
                this.maxSpeed = maxSpeed;
                this.speed = speed;
                this.acceleration = acceleration;
                this.angularSpeed = angularSpeed;
                this.angularAcceleration = angularAcceleration;
                this.radius = radius;
                this.desinkVelocity = desinkVelocity;
                this.flying = flying;
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class GroundBody
        {
            internal IUnit thisUnit;
            internal Vec pos;
            /// <summary>
            /// Null once the body has arrived; GroundBody.Detail.update clears dest and path
            /// together.
            /// </summary>
            internal FSharpOption<Vec> dest;
            internal double rotation;
            /// <summary>
            /// The nodes still to walk. Null while a dest is set makes the next update find a fresh
            /// path, which is what goTo relies on.
            /// </summary>
            internal FSharpOption<FSharpList<Vec>> path;
            internal double speed;
            internal double radius;
            /// <summary>
            /// Stored already truncated to speed when repulsion is on, or zero when it is off.
            /// </summary>
            internal Vec desinkVelocity;

            public GroundBody(IUnit thisUnit, Vec pos, FSharpOption<Vec> dest, double rotation, FSharpOption<FSharpList<Vec>> path, double speed, double radius, Vec desinkVelocity)
            {
                this.thisUnit = thisUnit;
                this.pos = pos;
                this.dest = dest;
                this.rotation = rotation;
                this.path = path;
                this.speed = speed;
                this.radius = radius;
                this.desinkVelocity = desinkVelocity;
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class BuildQueue
        {
            internal FSharpList<Telnobex.DomainTypes.BuildQueueTask> tasks;
            internal double progress;
            internal int max;

            public BuildQueue(FSharpList<Telnobex.DomainTypes.BuildQueueTask> tasks, double progress, int max)
            {
                this.tasks = tasks;
                this.progress = progress;
                this.max = max;
            }
        }

        /// <summary>
        /// Tag 0: the time ran out first; tag 1: the condition held first.
        /// </summary>
        [Serializable]
        public sealed class WaitWithTimeoutResult : IEquatable<WaitWithTimeoutResult>
        {
            public static class Tags
            {
                public const int TimedOut = 0;
                public const int Completed = 1;
            }

            public int Tag { get; }

            private WaitWithTimeoutResult(int tag) { Tag = tag; }

            /// <summary>
            /// Shared instances; since Equals compares only Tag, any two values with the same case
            /// are equal anyway.
            /// </summary>
            public static WaitWithTimeoutResult TimedOut { get; } = new WaitWithTimeoutResult(Tags.TimedOut);
            public static WaitWithTimeoutResult Completed { get; } = new WaitWithTimeoutResult(Tags.Completed);
            public bool IsTimedOut => Tag == Tags.TimedOut;
            public bool IsCompleted => Tag == Tags.Completed;

            public bool Equals(WaitWithTimeoutResult obj) => obj != null && Tag == obj.Tag;
            public override bool Equals(object obj) => Equals(obj as WaitWithTimeoutResult);
            public override int GetHashCode() => Tag;
        }

        [CompilationMapping(SourceConstructFlags.Module)]
        public static class Detail
        {
            [Serializable]
            public abstract class Dest : IEquatable<Dest>
            {
                public static class Tags
                {
                    public const int Pos = 0;
                    public const int Stop = 1;
                    public const int Hold = 2;
                }

                public int Tag { get; }

                internal Dest(int tag) { Tag = tag; }

                public static Dest NewPos(Vec item) => new Pos(item);
                /// <summary>
                /// Stop and Hold have no payload, so one shared instance of each is enough;
                /// FlyingBody.update compares dest with Stop through Equals.
                /// </summary>
                public static Dest Stop { get; } = new _Stop();
                public static Dest Hold { get; } = new _Hold();
                public bool IsPos => Tag == Tags.Pos;
                public bool IsStop => Tag == Tags.Stop;
                public bool IsHold => Tag == Tags.Hold;

                [Serializable]
                public class Pos : Dest
                {
                    internal readonly Vec item;
                    internal Pos(Vec item) : base(Tags.Pos) { this.item = item; }
                    public Vec Item => item;
                }

                [Serializable]
                internal class _Stop : Dest { internal _Stop() : base(Tags.Stop) { } }

                [Serializable]
                internal class _Hold : Dest { internal _Hold() : base(Tags.Hold) { } }

                /// <summary>
                /// Equal when the tags match and, for Pos, the vectors match too. The cast of obj
                /// is sound because equal tags mean obj is also a Pos. For example,
                /// NewPos(v).Equals(NewPos(v)) is true, while Stop.Equals(Hold) is false.
                /// </summary>
                public bool Equals(Dest obj) =>
                    obj != null && Tag == obj.Tag && (!(this is Pos p) || p.item.Equals(((Pos)obj).item));
                public override bool Equals(object obj) => Equals(obj as Dest);
                /// <summary>
                /// A Pos hashes by its vector and the other cases by their tag, so Dests that are
                /// equal also get equal hashes.
                /// </summary>
                public override int GetHashCode() => this is Pos p ? p.item.GetHashCode() : Tag;
            }
        }
    }
}
