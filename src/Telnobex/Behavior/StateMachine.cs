/*
 * Builds game scripts as StateMachine values. Each value is either a finished Value with its
 * result and pending effects, or a Wait that holds effects and a continuation taking the next
 * state. The Detail combinators pass a config through readers, which are functions from config to
 * machine. bindM chains work onto a machine, and when the machine waits it wraps the continuation
 * in BindCont so the chaining resumes after the wait. Every wait primitive suspends first and
 * tests only later states; step drives a machine one state at a time, and StateMachineManager
 * keeps the current machine between Update calls.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static Telnobex.Behavior.DomainTypes;

namespace Telnobex.Behavior
{
    /// <summary>
    /// Machines are readers over a config. A machine runs at once until it reaches a wait; the
    /// effects emitted before that wait come out of the next step, which resumes the machine with
    /// its state.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class StateMachine
    {
        [CompilationMapping(SourceConstructFlags.Module)]
        public static class Detail
        {
            [Serializable]
            public sealed class Builder
            {
                public Builder() { }
            }

            /// <summary>
            /// Puts es ahead of any effects the machine already holds, so earlier effects come out
            /// first; on a Wait they join the effects released at its next step. An empty es
            /// returns m itself with nothing allocated.
            /// </summary>
            internal static StateMachine<R, S, E> emitted<R, S, E>(FSharpList<E> es, StateMachine<R, S, E> m)
            {
                if (es.IsEmpty) return m;
                if (m is StateMachine<R, S, E>.Value v) return StateMachine<R, S, E>.NewValue(v.item1, ListModule.Append(es, v.item2));
                var w = (StateMachine<R, S, E>.Wait)m;
                return StateMachine<R, S, E>.NewWait(ListModule.Append(es, w.item1), w.item2);
            }

            /// <summary>
            /// A finished m runs f on its result at once with the same config, and m's effects go
            /// ahead of whatever f's machine emits; a waiting m keeps its effects and gets a
            /// BindCont, so f runs only after the inner continuation finishes. Example: m =
            /// Value(3, [a]) and f giving Value(4, [b]) yields Value(4, [a; b]).
            /// </summary>
            internal static StateMachine<R, S, E> bindM<T, TConfig, R, S, E>(FSharpFunc<T, FSharpFunc<TConfig, StateMachine<R, S, E>>> f, StateMachine<T, S, E> m, TConfig config)
            {
                if (m is StateMachine<T, S, E>.Value v) return emitted(v.item2, f.Invoke(v.item1).Invoke(config));
                var w = (StateMachine<T, S, E>.Wait)m;
                return StateMachine<R, S, E>.NewWait(w.item1, new BindCont<T, TConfig, R, S, E>(f, w.item2, config));
            }

            /// <summary>
            /// Invokes the reader m with config before chaining, so m's code up to its first wait
            /// runs now rather than on a later step.
            /// </summary>
            public static StateMachine<R, S, E> bind<T, TConfig, R, S, E>(FSharpFunc<T, FSharpFunc<TConfig, StateMachine<R, S, E>>> f, FSharpFunc<TConfig, StateMachine<T, S, E>> m, TConfig config) =>
                bindM(f, m.Invoke(config), config);

            /// <summary>
            /// Runs the delayed body immediately; nothing is put off to a later step.
            /// </summary>
            public static StateMachine<R, S, E> delay<TConfig, R, S, E>(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, StateMachine<R, S, E>>> f, TConfig config) =>
                f.Invoke(null).Invoke(config);

            /// <summary>
            /// Returns a reader, so first does not run until a config is supplied; second starts
            /// only after first finishes, and first's unit result is dropped.
            /// </summary>
            public static FSharpFunc<TConfig, StateMachine<R, S, E>> combine<TConfig, S, E, R>(FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>> first, FSharpFunc<TConfig, StateMachine<R, S, E>> second) =>
                new Combined<TConfig, S, E, R>(first, second);

            /// <summary>
            /// The guard is checked before each pass; the loop itself never waits.
            /// </summary>
            public static StateMachine<Microsoft.FSharp.Core.Unit, S, E> whileLoop<TConfig, R, S, E>(FSharpFunc<Microsoft.FSharp.Core.Unit, bool> guard, FSharpFunc<TConfig, StateMachine<R, S, E>> body, TConfig config) =>
                guard.Invoke(null)
                    ? bindM(new WhileCont<TConfig, R, S, E>(guard, body), body.Invoke(config), config)
                    : StateMachine<Microsoft.FSharp.Core.Unit, S, E>.NewValue(null, FSharpList<E>.Empty);

            /// <summary>
            /// Enumerates items into an F# list at call time, so later changes to the source
            /// sequence do not affect the loop; each item's body runs to completion, waits
            /// included, before the next item starts.
            /// </summary>
            public static FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>> forLoop<T, TConfig, R, S, E>(IEnumerable<T> items, FSharpFunc<T, FSharpFunc<TConfig, StateMachine<R, S, E>>> body) =>
                new ForReader<T, TConfig, R, S, E>(ListModule.OfSeq(items), body);

            /// <summary>
            /// Continuation stored in the Wait built by bindM: given the next state it resumes the
            /// inner continuation k and chains f onto the outcome again, which may give another
            /// Wait wrapped the same way. config is kept so f runs with the config of the original
            /// bind.
            /// </summary>
            [Serializable]
            internal sealed class BindCont<T, TConfig, R, S, E> : FSharpFunc<S, StateMachine<R, S, E>>
            {
                public FSharpFunc<T, FSharpFunc<TConfig, StateMachine<R, S, E>>> f;
                public FSharpFunc<S, StateMachine<T, S, E>> k;
                public TConfig config;

                internal BindCont(FSharpFunc<T, FSharpFunc<TConfig, StateMachine<R, S, E>>> f, FSharpFunc<S, StateMachine<T, S, E>> k, TConfig config)
                {
                    this.f = f;
                    this.k = k;
                    this.config = config;
                }

                public override StateMachine<R, S, E> Invoke(S state) => bindM(f, k.Invoke(state), config);
            }

            /// <summary>
            /// Ignores its unit argument and hands back second, which lets Combined reuse bind to
            /// run second after first.
            /// </summary>
            [Serializable]
            internal sealed class Then<TConfig, R, S, E> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, StateMachine<R, S, E>>>
            {
                public FSharpFunc<TConfig, StateMachine<R, S, E>> second;

                internal Then(FSharpFunc<TConfig, StateMachine<R, S, E>> second) { this.second = second; }

                public override FSharpFunc<TConfig, StateMachine<R, S, E>> Invoke(Microsoft.FSharp.Core.Unit unitVar) => second;
            }

            /// <summary>
            /// Reader built by combine; each Invoke runs first with the given config, then second.
            /// </summary>
            [Serializable]
            internal sealed class Combined<TConfig, S, E, R> : FSharpFunc<TConfig, StateMachine<R, S, E>>
            {
                public FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>> first;
                public FSharpFunc<TConfig, StateMachine<R, S, E>> second;

                internal Combined(FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>> first, FSharpFunc<TConfig, StateMachine<R, S, E>> second)
                {
                    this.first = first;
                    this.second = second;
                }

                public override StateMachine<R, S, E> Invoke(TConfig config) =>
                    bind(new Then<TConfig, R, S, E>(second), first, config);
            }

            /// <summary>
            /// Discards the body's result and re-enters whileLoop, so the guard is checked again
            /// after every pass, including after any waits the body made.
            /// </summary>
            [Serializable]
            internal sealed class WhileCont<TConfig, R, S, E> : FSharpFunc<R, FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>>>
            {
                public FSharpFunc<Microsoft.FSharp.Core.Unit, bool> guard;
                public FSharpFunc<TConfig, StateMachine<R, S, E>> body;

                internal WhileCont(FSharpFunc<Microsoft.FSharp.Core.Unit, bool> guard, FSharpFunc<TConfig, StateMachine<R, S, E>> body)
                {
                    this.guard = guard;
                    this.body = body;
                }

                public override FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>> Invoke(R result) =>
                    FuncConvert.FromFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>>(config => whileLoop(guard, body, config));
            }

            /// <summary>
            /// Reader over the remaining items: with none left it gives a finished unit machine
            /// with no effects; otherwise it runs body on the head and chains a ForReader over the
            /// tail, discarding the body's result.
            /// </summary>
            [Serializable]
            internal sealed class ForReader<T, TConfig, R, S, E> : FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>>
            {
                public FSharpList<T> items;
                public FSharpFunc<T, FSharpFunc<TConfig, StateMachine<R, S, E>>> body;

                internal ForReader(FSharpList<T> items, FSharpFunc<T, FSharpFunc<TConfig, StateMachine<R, S, E>>> body)
                {
                    this.items = items;
                    this.body = body;
                }

                public override StateMachine<Microsoft.FSharp.Core.Unit, S, E> Invoke(TConfig config)
                {
                    if (items.IsEmpty) return StateMachine<Microsoft.FSharp.Core.Unit, S, E>.NewValue(null, FSharpList<E>.Empty);
                    var rest = new ForReader<T, TConfig, R, S, E>(items.Tail, body);
                    return bindM(FuncConvert.FromFunc<R, FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>>>(_ => rest), body.Invoke(items.Head).Invoke(config), config);
                }
            }
        }

        /// <summary>
        /// Reader that ignores its config and returns a Wait with no effects, so k sees the state
        /// of the next step rather than the current one.
        /// </summary>
        internal static FSharpFunc<TConfig, StateMachine<R, S, E>> suspend<TConfig, R, S, E>(FSharpFunc<S, StateMachine<R, S, E>> k) =>
            FuncConvert.FromFunc<TConfig, StateMachine<R, S, E>>(_ => StateMachine<R, S, E>.NewWait(FSharpList<E>.Empty, k));

        /// <summary>
        /// Reads the next step's state: suspends, then finishes with f applied to that state.
        /// </summary>
        public static StateMachine<T, S, E> state<S, T, TConfig, E>(FSharpFunc<S, T> f, TConfig config) =>
            StateMachine<T, S, E>.NewWait(FSharpList<E>.Empty, FuncConvert.FromFunc<S, StateMachine<T, S, E>>(s => StateMachine<T, S, E>.NewValue(f.Invoke(s), FSharpList<E>.Empty)));

        /// <summary>
        /// Pauses for one step and finishes with unit, ignoring that step's state.
        /// </summary>
        public static FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>> waitOnce<TConfig, S, E>() =>
            suspend<TConfig, Microsoft.FSharp.Core.Unit, S, E>(FuncConvert.FromFunc<S, StateMachine<Microsoft.FSharp.Core.Unit, S, E>>(_ => StateMachine<Microsoft.FSharp.Core.Unit, S, E>.NewValue(null, FSharpList<E>.Empty)));

        /// <summary>
        /// Counts the seconds down by each step's Dt and goes on in the step that brings them to 0.
        /// </summary>
        public static FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>> waitFor<TConfig, S, E>(double seconds) where S : IWithDt =>
            suspend<TConfig, Microsoft.FSharp.Core.Unit, S, E>(new WaitForCont<S, E>(seconds));

        /// <summary>
        /// Maps a true predicate to Some unit and false to None, so the wait ends in the first
        /// later step whose state satisfies pred.
        /// </summary>
        public static FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, S, E>> waitUntil<S, TConfig, E>(FSharpFunc<S, bool> pred) =>
            waitUntilSome<S, Microsoft.FSharp.Core.Unit, TConfig, E>(FuncConvert.FromFunc<S, FSharpOption<Microsoft.FSharp.Core.Unit>>(s => pred.Invoke(s) ? FSharpOption<Microsoft.FSharp.Core.Unit>.Some(null) : null));

        /// <summary>
        /// Finishes with the value of the first Some that f gives on a resumed state; the state
        /// current at the call is never tested.
        /// </summary>
        public static FSharpFunc<TConfig, StateMachine<T, S, E>> waitUntilSome<S, T, TConfig, E>(FSharpFunc<S, FSharpOption<T>> f) =>
            suspend<TConfig, T, S, E>(new UntilSomeCont<S, T, E>(f));

        /// <summary>
        /// Ends with Completed or TimedOut, whichever condition is met first; WaitForOrUntilCont
        /// decides which one wins when both are met in the same step.
        /// </summary>
        public static FSharpFunc<TConfig, StateMachine<WaitWithTimeoutResult, S, E>> waitForOrUntil<S, TConfig, E>(double timeout, FSharpFunc<S, bool> pred) where S : IWithDt =>
            suspend<TConfig, WaitWithTimeoutResult, S, E>(new WaitForOrUntilCont<S, E>(timeout, pred));

        /// <summary>
        /// Gives the effects held by the machine and the machine resumed with this state. A finished
        /// machine gives its effects once and then stays finished with none.
        /// </summary>
        public static FSharpFunc<S, FSharpFunc<StateMachine<R, S, E>, Tuple<StateMachine<R, S, E>, FSharpList<E>>>> step<S, R, E>() => new Step<S, R, E>();

        /// <summary>
        /// A Value's effects are handed out and cleared, and the same object is kept when there are
        /// none. A Wait hands out the effects gathered before it and resumes its continuation with
        /// state. Anything emitted by that resumption stays in the returned machine until the
        /// following step.
        /// </summary>
        [Serializable]
        internal sealed class Step<S, R, E> : OptimizedClosures.FSharpFunc<S, StateMachine<R, S, E>, Tuple<StateMachine<R, S, E>, FSharpList<E>>>
        {
            public override Tuple<StateMachine<R, S, E>, FSharpList<E>> Invoke(S state, StateMachine<R, S, E> m)
            {
                if (m is StateMachine<R, S, E>.Value v)
                    return Tuple.Create(v.item2.IsEmpty ? m : StateMachine<R, S, E>.NewValue(v.item1, FSharpList<E>.Empty), v.item2);
                var w = (StateMachine<R, S, E>.Wait)m;
                return Tuple.Create(w.item2.Invoke(state), w.item1);
            }
        }

        /// <summary>
        /// remaining is the time left; each step subtracts that state's Dt and finishes at 0 or
        /// below, otherwise waiting again with a new continuation. Example: 1.0 with Dt 0.4 leaves
        /// 0.6, then 0.2, and finishes on the third step at -0.2. A start of 0 still waits one step
        /// because suspend comes first.
        /// </summary>
        [Serializable]
        internal sealed class WaitForCont<S, E> : FSharpFunc<S, StateMachine<Microsoft.FSharp.Core.Unit, S, E>> where S : IWithDt
        {
            public double remaining;

            internal WaitForCont(double remaining) { this.remaining = remaining; }

            public override StateMachine<Microsoft.FSharp.Core.Unit, S, E> Invoke(S state)
            {
                double left = remaining - state.Dt;
                return left <= 0.0
                    ? StateMachine<Microsoft.FSharp.Core.Unit, S, E>.NewValue(null, FSharpList<E>.Empty)
                    : StateMachine<Microsoft.FSharp.Core.Unit, S, E>.NewWait(FSharpList<E>.Empty, new WaitForCont<S, E>(left));
            }
        }

        /// <summary>
        /// Tests f on each resumed state; on None it returns a Wait holding this same instance
        /// rather than a new one.
        /// </summary>
        [Serializable]
        internal sealed class UntilSomeCont<S, T, E> : FSharpFunc<S, StateMachine<T, S, E>>
        {
            public FSharpFunc<S, FSharpOption<T>> f;

            internal UntilSomeCont(FSharpFunc<S, FSharpOption<T>> f) { this.f = f; }

            public override StateMachine<T, S, E> Invoke(S state)
            {
                FSharpOption<T> result = f.Invoke(state);
                return result != null
                    ? StateMachine<T, S, E>.NewValue(result.Value, FSharpList<E>.Empty)
                    : StateMachine<T, S, E>.NewWait(FSharpList<E>.Empty, this);
            }
        }

        /// <summary>
        /// pred is tested before the time is counted, so a step that both satisfies pred and uses
        /// up the timeout gives Completed. Example: timeout 0.5, Dt 0.3, pred false then true: the
        /// first step leaves 0.2, and the second returns Completed before subtracting.
        /// </summary>
        [Serializable]
        internal sealed class WaitForOrUntilCont<S, E> : FSharpFunc<S, StateMachine<WaitWithTimeoutResult, S, E>> where S : IWithDt
        {
            public double remaining;
            public FSharpFunc<S, bool> pred;

            internal WaitForOrUntilCont(double remaining, FSharpFunc<S, bool> pred)
            {
                this.remaining = remaining;
                this.pred = pred;
            }

            public override StateMachine<WaitWithTimeoutResult, S, E> Invoke(S state)
            {
                if (pred.Invoke(state)) return StateMachine<WaitWithTimeoutResult, S, E>.NewValue(WaitWithTimeoutResult.Completed, FSharpList<E>.Empty);
                double left = remaining - state.Dt;
                return left <= 0.0
                    ? StateMachine<WaitWithTimeoutResult, S, E>.NewValue(WaitWithTimeoutResult.TimedOut, FSharpList<E>.Empty)
                    : StateMachine<WaitWithTimeoutResult, S, E>.NewWait(FSharpList<E>.Empty, new WaitForOrUntilCont<S, E>(left, pred));
            }
        }

        /// <summary>
        /// Holds the running level script; each Update advances it one step.
        /// </summary>
        [Serializable]
        public class StateMachineManager<R, S, E>
        {
            /// <summary>
            /// Replaced on every Update with whatever step returns; once the script has finished
            /// and its effects are out, each Update gives an empty list.
            /// </summary>
            internal StateMachine<R, S, E> machine;

            public StateMachineManager(StateMachine<R, S, E> machine) { this.machine = machine; }

            /// <summary>
            /// Returns the effects the machine held before this call and stores the resumed machine
            /// for the next call.
            /// </summary>
            public FSharpList<E> Update(S state)
            {
                var next = step<S, R, E>().Invoke(state).Invoke(machine);
                machine = next.Item1;
                return next.Item2;
            }
        }
    }
}
