/*
 * Drives a mothership's idle behaviour as a state machine built from F# closures over the
 * Behavior.StateMachine helpers. Its Action union holds the two commands the machine can emit:
 * GoTo with a target Vec, and a single shared Consume. IdleStateFactory yields IdleLoop, which
 * runs an always-true whileLoop. The loop's body is IdleStateMachine wrapping ConsumeThenWait,
 * handed to delay. Each pass emits one Consume through ConsumeStep and then waits one step via
 * waitOnce.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using FUnit = Microsoft.FSharp.Core.Unit;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using IdleMachine = Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.Unit.UnitAi.IContext, Telnobex.Unit.MothershipAI.Action>;

namespace Telnobex.Unit
{
    /// <summary>
    /// The mothership's AI: it takes its queued orders one a step (Consume); GoTo moves its body.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class MothershipAI
    {
        /// <summary>
        /// Union of AI commands, switched on Tag: GoTo carries a target Vec, and Consume carries
        /// nothing, so one instance is shared.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public abstract class Action : IEquatable<Action>
        {
            public static class Tags
            {
                public const int GoTo = 0;
                public const int Consume = 1;
            }

            internal static readonly Action _unique_Consume = new _Consume();

            internal Action()
            {
            }

            public abstract int Tag { get; }
            public static Action NewGoTo(Vec item) => new GoTo(item);
            public static Action Consume => _unique_Consume;
            public bool IsGoTo => Tag == Tags.GoTo;
            public bool IsConsume => Tag == Tags.Consume;

            /// <summary>
            /// Equal tags guarantee obj is also a GoTo, so the cast holds. Two Consume values are
            /// always equal.
            /// </summary>
            public bool Equals(Action obj) =>
                obj != null && Tag == obj.Tag && (!(this is GoTo goTo) || goTo.item.Equals(((GoTo)obj).item));
            public sealed override bool Equals(object obj) => Equals(obj as Action);
            /// <summary>
            /// A GoTo hashes to a fixed offset plus its Vec's hash. Consume hashes to its tag, 1,
            /// so equal values get equal hashes.
            /// </summary>
            public sealed override int GetHashCode() => this is GoTo goTo ? -1640531527 + goTo.item.GetHashCode() : Tag;

            [Serializable]
            public class GoTo : Action
            {
                internal readonly Vec item;

                internal GoTo(Vec item)
                {
                    this.item = item;
                }

                public Vec Item => item;
                public override int Tag => Tags.GoTo;
            }

            [Serializable]
            internal class _Consume : Action
            {
                public override int Tag => Tags.Consume;
            }
        }

        public static FSharpFunc<FUnit, IdleMachine> idleImpl => App.Spawning.MothershipAiStatics.IdleStateFunc;

        [Serializable]
        internal sealed class ConsumeStep : FSharpFunc<FUnit, IdleMachine>
        {
            /// <summary>
            /// Returns null as the unit result with the list [Consume], so one run emits exactly
            /// one Consume action.
            /// </summary>
            public override IdleMachine Invoke(FUnit config) =>
                IdleMachine.NewValue(null, FSharpList<Action>.Cons(Action.Consume, FSharpList<Action>.Empty));
        }

        /// <summary>
        /// One pass of the idle loop: Consume, then wait one step.
        /// </summary>
        [Serializable]
        internal sealed class ConsumeThenWait : FSharpFunc<FUnit, FSharpFunc<FUnit, IdleMachine>>
        {
            /// <summary>
            /// Chains ConsumeStep with waitOnce through combine: one Consume, then one waited step.
            /// </summary>
            public override FSharpFunc<FUnit, IdleMachine> Invoke(FUnit unitVar) =>
                Behavior.StateMachine.Detail.combine<FUnit, UnitAi.IContext, Action, FUnit>(
                    new ConsumeStep(), Behavior.StateMachine.waitOnce<FUnit, UnitAi.IContext, Action>());
        }

        [Serializable]
        internal sealed class IdleLoop : FSharpFunc<FUnit, IdleMachine>
        {
            /// <summary>
            /// The guard ignores its input and returns true, so the loop never stops on its
            /// condition. The body is wrapped in IdleStateMachine, which passes ConsumeThenWait to
            /// delay instead of calling it here.
            /// </summary>
            public override IdleMachine Invoke(FUnit config) =>
                Behavior.StateMachine.Detail.whileLoop<FUnit, FUnit, UnitAi.IContext, Action>(
                    FSharpFunc<FUnit, bool>.FromConverter(_ => true), new IdleStateMachine(new ConsumeThenWait()), config);
        }

        /// <summary>
        /// The body of the AI: the endless idle loop.
        /// </summary>
        [Serializable]
        internal sealed class IdleStateFactory : FSharpFunc<FUnit, FSharpFunc<FUnit, IdleMachine>>
        {
            /// <summary>
            /// Builds a new IdleLoop on every call.
            /// </summary>
            public override FSharpFunc<FUnit, IdleMachine> Invoke(FUnit unitVar) => new IdleLoop();
        }

        [Serializable]
        internal sealed class IdleStateMachine : FSharpFunc<FUnit, IdleMachine>
        {
            public FSharpFunc<FUnit, FSharpFunc<FUnit, IdleMachine>> func;

            internal IdleStateMachine(FSharpFunc<FUnit, FSharpFunc<FUnit, IdleMachine>> func)
            {
                this.func = func;
            }

            /// <summary>
            /// Passes the stored factory and the incoming config to delay.
            /// </summary>
            public override IdleMachine Invoke(FUnit config) =>
                Behavior.StateMachine.Detail.delay<FUnit, FUnit, UnitAi.IContext, Action>(func, config);
        }
    }
}
