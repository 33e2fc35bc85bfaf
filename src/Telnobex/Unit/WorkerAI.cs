/*
 * Builds a worker's mining behaviour out of state-machine steps over UnitAi.Context. Each step is
 * a small F# function object that turns a Config into a StateMachine emitting Action values.
 * mineImpl starts a delayed search that reads the live world and picks the nearest free resource
 * near a position, falling back to any resource there; when there is none, the worker walks to the
 * position and hands over to idleImpl. Once a resource is chosen, the worker emits Unlock, turns
 * repulsion off and enters mineLoop: walk to the resource, wait for contact, try to start mining,
 * check the InUse tag, wait, finish mining, find storage, deposit and run mineLoop again. When a
 * round ends without looping, the search restarts around the finished resource. Stages are joined
 * with bind and combine and wrapped in delay, so each later stage is built only when the machine
 * reaches it, and the Action union is the command set the steps emit.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using FSharpUnit = Microsoft.FSharp.Core.Unit;

namespace Telnobex.Unit
{
    using static DomainTypes;
    using static Telnobex.Behavior.DomainTypes;
    using static Telnobex.Behavior.StateMachine;
    using static Telnobex.Behavior.StateMachine.Detail;
    using static Telnobex.Geometry.DomainTypes;
    using static Telnobex.Unit.UnitAi;
    using IContext = Telnobex.Unit.UnitAi.IContext;

    [CompilationMapping(SourceConstructFlags.Module)]
    public static partial class WorkerAI
    {
        /// <summary>
        /// Expression-bodied, so WorkerBindings.DefaultConfig is read again on every access rather
        /// than captured once when the module loads. Callers that compare or cache the value should
        /// not assume two reads return the same instance.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static Config config => App.Spawning.WorkerBindings.DefaultConfig;

        /// <summary>
        /// The machine that IdleFactory hands over to after a walk to an empty spot. It is a
        /// factory that still needs a Config before it yields a machine. Like config, it is fetched
        /// from WorkerBindings on each access, so the idle behaviour can differ between reads.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static FSharpFunc<WorkerAI.Config, StateMachine<FSharpUnit, UnitAi.Context, WorkerAI.Action>> idleImpl =>
            App.Spawning.WorkerBindings.DefaultStateMachine;

        /// <summary>
        /// Filter that FindMineTargetFactory applies to the resource cluster to separate free units
        /// from busy ones. Its rule lives in WorkerBindings, so changing what counts as free
        /// happens there and not in this module.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static FSharpFunc<IUnit, bool> isAvailable => App.Spawning.WorkerBindings.IsAvailable;

        /// <summary>
        /// Read in this module only by NotOccupiedPredicate, which negates it. Like the values
        /// above, it is looked up in WorkerBindings on every access.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        internal static FSharpFunc<IUnit, bool> IsOccupied => App.Spawning.WorkerBindings.IsInUse;

        /// <summary>
        /// Picks the nearest unit by distance from this worker's own position. Free resources
        /// (matchValue) are preferred. When that list is empty, the whole cluster is searched, so a
        /// busy resource can still be picked.
        /// </summary>
        internal static FSharpOption<IUnit> FindNearestUnit(IContext _arg1, FSharpList<IUnit> cluster, FSharpList<IUnit> matchValue, FSharpUnit unitVar)
        {
            // Both branches choose a measure and a list together, so the measure is always applied
            // to the list it was paired with.
            FSharpFunc<IUnit, double> measure;
            FSharpList<IUnit> candidates;
            // An F# list is empty exactly when its TailOrNull is null.
            if (matchValue.TailOrNull == null)
            {
                // The distance is measured from the worker's own Pos as it stands when the search
                // runs, not from the search centre pos. Both measure types compute Vec.distance
                // and differ only in which list they are paired with.
                measure = new UnitDistanceToPosition(new DistanceFromPosition(_arg1.This.Pos));
                candidates = cluster;
            }
            else
            {
                // Free resources exist, so only they are ranked. A busy unit that is closer is
                // ignored in this branch.
                measure = new UnitDistanceToTarget(new DistanceToPosition(_arg1.This.Pos));
                candidates = matchValue;
            }

            // Callers must pass at least one non-empty list. An empty candidate list throws the
            // same ArgumentException that List.minBy throws on empty input.
            if (candidates.TailOrNull == null)
            {
                // FindMineTargetFactory never gets here, because it returns None itself when both
                // lists are empty. A direct caller that passes two empty lists receives this
                // exception instead of None.
                throw new ArgumentException(LanguagePrimitives.ErrorStrings.InputSequenceEmptyString, "list");
            }

            // The first element seeds the running minimum, so a single-element list returns that
            // element without any comparison.
            IUnit acc = candidates.HeadOrDefault;
            // calcOnce holds the smallest distance seen so far. Every unit is measured exactly
            // once, so an expensive measure is not repeated for the current best.
            double calcOnce = measure.Invoke(acc);
            // The scan starts from the second element because the head has already seeded acc and
            // calcOnce.
            FSharpList<IUnit> rest = candidates.TailOrNull;
            // This walks every remaining element. Ties keep the earlier unit because the
            // comparison is strict. For example, distances 3, 1, 1 pick the second unit.
            while (rest.TailOrNull != null)
            {
                IUnit curr = rest.HeadOrDefault;
                // Each remaining unit is measured once and compared against the running best.
                double currentDistance = measure.Invoke(curr);
                if (currentDistance < calcOnce)
                {
                    acc = curr;
                    calcOnce = currentDistance;
                }
                // Advances to the next node. The loop stops on the terminal empty node, whose
                // TailOrNull is null, so the last real element is still examined.
                rest = rest.TailOrNull;
            }
            // The result is always Some: an empty candidate list throws above, so None never comes
            // out of this method, and callers that need None must check for empty input first.
            return FSharpOption<IUnit>.Some(acc);
        }

        /// <summary>
        /// Entry point for mining around pos: searches within radius, then mines, or walks to pos
        /// and idles. Wrapping in a delay means the world is queried only when the machine runs,
        /// not when it is built.
        /// </summary>
        [CompilationArgumentCounts(new[] { 1, 1 })]
        public static FSharpFunc<WorkerAI.Config, StateMachine<FSharpUnit, UnitAi.Context, WorkerAI.Action>> mineImpl(Vec pos, double radius)
        {
            // MineSearchStarter only captures pos and radius. Every call to mineImpl allocates new
            // objects, so WaitResultHandler and MineAtUnitFactory each get an independent search
            // when they restart.
            FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> starter =
                new MineSearchStarter(pos, radius);
            // When given a Config, DelayedSearchStarter passes it and the starter to delay. Up to
            // that point no ContextBind, and no world query, exists for this search.
            return new DelayedSearchStarter(starter);
        }

        /// <summary>
        /// One mining round at the given resource. It is delayed because the round refers back to
        /// mineLoop through mineImpl. Building it eagerly would recurse without end.
        /// </summary>
        [CompilationArgumentCounts(new[] { 1, 1, 1 })]
        public static FSharpFunc<WorkerAI.Config, StateMachine<FSharpUnit, UnitAi.Context, WorkerAI.Action>>
            mineLoop(Vec pos, double radius, IUnit field)
        {
            // GoToLivingUnitFactory decides at run time whether the round ends at once for a dead
            // field or the worker walks to it. The pos and radius are carried along only so that a
            // later restart can search the original area.
            FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> goTo =
                new GoToLivingUnitFactory(pos, radius, field);
            // Calling mineLoop allocates only GoToLivingUnitFactory and this wrapper. The steps of
            // the round are created when the machine runs, which is what lets MineLoopFactory and
            // MineLoopDeferred call mineLoop during construction without recursing.
            return new DelayedGoToFactory(goTo);
        }

        /// <summary>
        /// Worker commands, one tag per case. Deposit, Unlock and Consume carry no data and are
        /// shared singletons. Every other case allocates a new subclass instance.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public class Action : IEquatable<Action>, IStructuralEquatable
        {
            /// <summary>
            /// The case number: 0 GoTo, 1 TryStartMining, 2 FinishMining, 3 Deposit, 4 Unlock, 5
            /// SetRepulsion, 6 Consume. Tag and every IsX property read it, and Equals and
            /// GetHashCode switch on it before casting to the subclass.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _tag;
            /// <summary>
            /// Each payload-free case gets its fixed tag once, when the Action type is initialized.
            /// The Deposit, Unlock and Consume properties return these instances and never
            /// allocate.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly Action _unique_Deposit = new Action(3);
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly Action _unique_Unlock = new Action(4);
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly Action _unique_Consume = new Action(6);

            /// <summary>
            /// Internal, so only this assembly can set a tag. Every nested case class passes its
            /// own constant, which keeps the casts in Equals and GetHashCode consistent with Tag.
            /// </summary>
            [DebuggerNonUserCode]
            internal Action(int _tag)
            {
                this._tag = _tag;
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            public static Action NewGoTo(Vec item)
            {
                return new GoTo(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsGoTo
            {
                // Each IsX property compares Tag with its case number instead of testing the
                // runtime type, so the result depends only on the value passed to the base
                // constructor.
                [DebuggerNonUserCode] get { return Tag == 0; }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            public static Action NewTryStartMining(IUnit item)
            {
                return new TryStartMining(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsTryStartMining
            {
                [DebuggerNonUserCode] get { return Tag == 1; }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            public static Action NewFinishMining(IUnit item)
            {
                // Used by FinishMiningThenLoopFactory with the resource chosen by the search.
                return new FinishMining(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsFinishMining
            {
                [DebuggerNonUserCode] get { return Tag == 2; }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static Action Deposit
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
                get { return _unique_Deposit; }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsDeposit
            {
                [DebuggerNonUserCode] get { return Tag == 3; }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static Action Unlock
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
                get { return _unique_Unlock; }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsUnlock
            {
                [DebuggerNonUserCode] get { return Tag == 4; }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
            public static Action NewSetRepulsion(bool item)
            {
                return new SetRepulsion(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsSetRepulsion
            {
                [DebuggerNonUserCode] get { return Tag == 5; }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static Action Consume
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
                get { return _unique_Consume; }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsConsume
            {
                [DebuggerNonUserCode] get { return Tag == 6; }
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Tag
            {
                [DebuggerNonUserCode] get { return _tag; }
            }

            [SpecialName]
            [DebuggerNonUserCode]
            internal object __DebugDisplay()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Action, string>>(
                    new PrintfFormat<FSharpFunc<Action, string>, FSharpUnit, string, string, string>("%+0.8A")).Invoke(this);
            }

            /// <summary>
            /// Uses the same %A printer without the precision flag, so logs show the case together
            /// with its payload.
            /// </summary>
            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Action, string>>(
                    new PrintfFormat<FSharpFunc<Action, string>, FSharpUnit, string, string, Action>("%+A")).Invoke(this);
            }

            /// <summary>
            /// The hash mixes the case tag with the payload's hash. Cases without a payload hash to
            /// their tag alone, which stays consistent with Equals treating equal tags as equal.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                if (this != null)
                {
                    int hash = 0;
                    // Each payload case mixes its tag with its payload hash. The payload-free
                    // cases fall through to the default branch.
                    switch (Tag)
                    {
                        case 0:
                            var pat1 = (GoTo) this;
                            // For a seed h the formula is -1640531527 + itemHash + ((h << 6) + (h
                            // >> 2)). With h = 0 both shift terms are 0, so a GoTo hashes to
                            // -1640531527 plus the Vec hash. Integer arithmetic wraps on overflow,
                            // since C# integer math is unchecked by default.
                            hash = 0;
                            // The seed is the tag (0 here), so GoTo and TryStartMining with
                            // equal-hashing items still get different hashes.
                            hash = -1640531527 +
                                   (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, pat1.item) +
                                    ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 1:
                            var pat2 = (TryStartMining) this;
                            // With h = 1 the shift terms give 64 + 0, so a TryStartMining hashes
                            // 64 higher than a GoTo whose payload has the same hash.
                            hash = 1;
                            hash = -1640531527 +
                                   (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, pat2.item) +
                                    ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 2:
                            var pat3 = (FinishMining) this;
                            // With h = 2 the shift terms give 128 + 0, adding 128 to the base.
                            hash = 2;
                            hash = -1640531527 +
                                   (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, pat3.item) +
                                    ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 5:
                            var pat = (SetRepulsion) this;
                            // With h = 5 the shift terms give 320 + 1 = 321.
                            hash = 5;
                            // A bool payload contributes 1 or 0.
                            hash = -1640531527 + ((pat.item ? 1 : 0) + ((hash << 6) + (hash >> 2)));
                            // Worked values: SetRepulsion(true) gives -1640531527 + 1 + 321 =
                            // -1640531205, and SetRepulsion(false) gives -1640531206.
                            return hash;
                        default:
                            // Deposit, Unlock and Consume hash to 3, 4 and 6, their tags.
                            return _tag;
                    }
                }

                return 0;
            }

            public sealed override int GetHashCode()
            {
                // Delegates to the comparer overload with F#'s GenericEqualityComparer, so .NET
                // collections and F# structural hashing produce the same number for an action.
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// Structural form used through IStructuralEquatable. Unlike Equals(Action), the
            /// payloads of the GoTo and unit-carrying cases are compared with the supplied
            /// comparer.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    // A non-Action obj, including null, makes the result false.
                    var source = obj as Action;
                    if (source != null)
                    {
                        int _i1 = _tag;
                        int _i2 = source._tag;
                        // Different tags are never equal. For equal tags, only the payload is
                        // compared.
                        if (_i1 == _i2)
                        {
                            switch (Tag)
                            {
                                case 0:
                                    var pat2 = (GoTo) this;
                                    var pat3 = (GoTo) source;
                                    // The supplied comparer decides whether the two Vec payloads
                                    // match.
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, pat2.item,
                                        pat3.item);
                                case 1:
                                    var pat4 = (TryStartMining) this;
                                    var pat5 = (TryStartMining) source;
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, pat4.item,
                                        pat5.item);
                                case 2:
                                    var pat6 = (FinishMining) this;
                                    var pat7 = (FinishMining) source;
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, pat6.item,
                                        pat7.item);
                                case 5:
                                    var pat = (SetRepulsion) this;
                                    var pat1 = (SetRepulsion) source;
                                    // The bool payloads are compared directly; the comparer is not
                                    // consulted.
                                    return pat.item == pat1.item;
                                // The payload-free cases are equal whenever their tags match.
                                default:
                                    return true;
                            }
                        }

                        return false;
                    }

                    return false;
                }

                // Reached only on a null receiver. Null equals only null.
                return !(obj != null);
            }

            /// <summary>
            /// Same case-by-case logic as the comparer overload, but the payloads go through
            /// GenericEqualityERIntrinsic, F#'s equivalence-relation equality, in which NaN equals
            /// NaN.
            /// </summary>
            public bool Equals(Action obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int _i1 = _tag;
                        int _i2 = obj._tag;
                        // Tags decide first, so a GoTo and a TryStartMining are never equal even
                        // if their payloads compare equal.
                        if (_i1 == _i2)
                        {
                            switch (Tag)
                            {
                                case 0:
                                    var pat2 = (GoTo) this;
                                    var pat3 = (GoTo) obj;
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(pat2.item, pat3.item);
                                case 1:
                                    var pat4 = (TryStartMining) this;
                                    var pat5 = (TryStartMining) obj;
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(pat4.item, pat5.item);
                                case 2:
                                    var pat6 = (FinishMining) this;
                                    var pat7 = (FinishMining) obj;
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(pat6.item, pat7.item);
                                case 5:
                                    var pat = (SetRepulsion) this;
                                    var pat1 = (SetRepulsion) obj;
                                    return pat.item == pat1.item;
                                default:
                                    // Deposit, Unlock and Consume are equal whenever their tags
                                    // match. Since each is one shared instance, this agrees with
                                    // reference equality.
                                    return true;
                            }
                        }

                        return false;
                    }

                    return false;
                }

                return !(obj != null);
            }

            /// <summary>
            /// Non-Action objects, and null, are never equal to an Action.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                var casted = obj as Action;
                if (casted != null)
                {
                    // Routes object-typed equality to Equals(Action), so it uses ER semantics and
                    // not the comparer overload.
                    return Equals(casted);
                }

                return false;
            }

            /// <summary>
            /// Case 0: a target position for movement. It is emitted by GoToStep, MoveToStep and
            /// the GoToFactory that Config exposes.
            /// </summary>
            [Serializable]
            [SpecialName]
            [DebuggerTypeProxy(typeof(GoToDebugProxy))]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class GoTo : Action
            {
                /// <summary>
                /// Read directly by Equals, GetHashCode and the debug proxy. Item exposes it
                /// publicly.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Vec item;

                [DebuggerNonUserCode]
                internal GoTo(Vec item) : base(0)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                [DebuggerNonUserCode]
                public Vec Item
                {
                    [DebuggerNonUserCode] get { return item; }
                }
            }

            /// <summary>
            /// Case 1: names the resource the worker tries to lock. WaitResultHandler emits it
            /// after the wait on the field finishes with a non-zero result.
            /// </summary>
            [Serializable]
            [SpecialName]
            [DebuggerTypeProxy(typeof(TryStartMiningDebugProxy))]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class TryStartMining : Action
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly IUnit item;

                [DebuggerNonUserCode]
                internal TryStartMining(IUnit item) : base(1)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                [DebuggerNonUserCode]
                public IUnit Item
                {
                    [DebuggerNonUserCode] get { return item; }
                }
            }

            /// <summary>
            /// Case 2: names the resource a completed mining job came from.
            /// FinishMiningThenLoopFactory emits it after the 5.0 wait.
            /// </summary>
            [Serializable]
            [SpecialName]
            [DebuggerTypeProxy(typeof(FinishMiningDebugProxy))]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class FinishMining : Action
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly IUnit item;

                [DebuggerNonUserCode]
                internal FinishMining(IUnit item) : base(2)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
                [DebuggerNonUserCode]
                public IUnit Item
                {
                    [DebuggerNonUserCode] get { return item; }
                }
            }

            /// <summary>
            /// Case 5: MineSearchFactory emits false before a mining round, and
            /// EnableRepulsionThenFactory emits true.
            /// </summary>
            [Serializable]
            [SpecialName]
            [DebuggerTypeProxy(typeof(SetRepulsionDebugProxy))]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class SetRepulsion : Action
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly bool item;

                [DebuggerNonUserCode]
                internal SetRepulsion(bool item) : base(5)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
                [DebuggerNonUserCode]
                public bool Item
                {
                    [DebuggerNonUserCode] get { return item; }
                }
            }

            /// <summary>
            /// The debugger shows this proxy in place of a GoTo, exposing Item and hiding the raw
            /// item field.
            /// </summary>
            [SpecialName]
            internal class GoToDebugProxy
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal GoTo _obj;

                [DebuggerNonUserCode]
                public GoToDebugProxy(GoTo obj)
                {
                    _obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                [DebuggerNonUserCode]
                public Vec Item
                {
                    [DebuggerNonUserCode] get { return _obj.item; }
                }
            }

            /// <summary>
            /// Debugger view of TryStartMining, exposing only Item.
            /// </summary>
            [SpecialName]
            internal class TryStartMiningDebugProxy
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal TryStartMining _obj;

                [DebuggerNonUserCode]
                public TryStartMiningDebugProxy(TryStartMining obj)
                {
                    _obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                [DebuggerNonUserCode]
                public IUnit Item
                {
                    [DebuggerNonUserCode] get { return _obj.item; }
                }
            }

            /// <summary>
            /// Debugger view of FinishMining, exposing only Item.
            /// </summary>
            [SpecialName]
            internal class FinishMiningDebugProxy
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FinishMining _obj;

                [DebuggerNonUserCode]
                public FinishMiningDebugProxy(FinishMining obj)
                {
                    _obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
                [DebuggerNonUserCode]
                public IUnit Item
                {
                    [DebuggerNonUserCode] get { return _obj.item; }
                }
            }

            /// <summary>
            /// Debugger view of SetRepulsion, exposing only Item.
            /// </summary>
            [SpecialName]
            internal class SetRepulsionDebugProxy
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal SetRepulsion _obj;

                [DebuggerNonUserCode]
                public SetRepulsionDebugProxy(SetRepulsion obj)
                {
                    _obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
                [DebuggerNonUserCode]
                public bool Item
                {
                    [DebuggerNonUserCode] get { return _obj.item; }
                }
            }
        }

        /// <summary>
        /// Settings passed to every step. Exposing GoTo through IMobile lets shared movement
        /// helpers such as goToUnit issue this worker's GoTo action.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public class Config : IMobile<Action>
        {
            /// <summary>
            /// Each read allocates a new GoToFactory, which turns a Vec into Action.NewGoTo. The
            /// factory is stateless, so holding on to one instance behaves the same as reading the
            /// property again.
            /// </summary>
            FSharpFunc<Vec, Action> IMobile<Action>.GoTo
            {
                get { return new GoToFactory(); }
            }

            /// <summary>
            /// Shared helpers receive the singleton Consume case through this member.
            /// </summary>
            Action IMobile<Action>.Consume => Action.Consume;

            /// <summary>
            /// Accepts every unit.
            /// </summary>
            bool IMobile<Action>.Filter(IUnit unit) => true;

            /// <summary>
            /// The arrival tolerance of the worker's ground body.
            /// </summary>
            double IMobile<Action>.TargetDelta => Behavior.GroundBody.targetDelta;
        }

        [Serializable]
        internal sealed partial class GoToFactory : FSharpFunc<Vec, Action>
        {
            [DebuggerNonUserCode]
            internal GoToFactory()
            {
            }

            /// <summary>
            /// Wraps Action.NewGoTo so shared helpers can build this worker's movement command from
            /// a position without knowing the Action type.
            /// </summary>
            public override Action Invoke(Vec pos) => Action.NewGoTo(pos);
        }

        /// <summary>
        /// Emits a single action and finishes with a unit result. The same pattern holds for every
        /// *Step class below, differing only in which action is captured.
        /// </summary>
        [Serializable]
        internal sealed class EnableRepulsionStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            /// <summary>
            /// The one action this step emits; the step never changes it after construction.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal EnableRepulsionStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                // The null first argument is F#'s unit result. The list holds exactly the one
                // captured action, and the Config is ignored.
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// Emits its captured action, Unlock in UnlockThenLoopFactory, and finishes with unit.
        /// </summary>
        [Serializable]
        internal sealed class UnlockStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal UnlockStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// A loop condition that never becomes false, so the loop it guards never ends by itself.
        /// </summary>
        [Serializable]
        internal sealed class AlwaysTruePredicate : FSharpFunc<FSharpUnit, bool>
        {
            [DebuggerNonUserCode]
            internal AlwaysTruePredicate()
            {
            }

            /// <summary>
            /// Ignores its unit argument and never looks at the context, so it gives the same
            /// answer on every pass.
            /// </summary>
            public override bool Invoke(FSharpUnit unitVar)
            {
                return true;
            }
        }

        /// <summary>
        /// Single-action step holding Consume. ConsumeStepFactory builds a new one for each loop
        /// pass.
        /// </summary>
        [Serializable]
        internal sealed class ConsumeStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal ConsumeStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// Continuation used with bind after waitOnce: it ignores the unit result and returns a
        /// step that emits Consume.
        /// </summary>
        [Serializable]
        internal sealed class ConsumeStepFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            [DebuggerNonUserCode]
            internal ConsumeStepFactory()
            {
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit _arg1)
            {
                // Consume is the shared singleton, so each pass allocates only the ConsumeStep
                // wrapper.
                WorkerAI.Action act = Action.Consume;
                return new ConsumeStep(act);
            }
        }

        [Serializable]
        internal sealed partial class BindStateMachine : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            /// <summary>
            /// The machine bind runs first.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this;

            internal BindStateMachine(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return bind<FSharpUnit, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// One pass of the endless loop: wait once, then emit Consume.
        /// </summary>
        [Serializable]
        internal sealed class ConsumeOnceFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            [DebuggerNonUserCode]
            internal ConsumeOnceFactory()
            {
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg101 = new ConsumeStepFactory();
                // A waitOnce value is requested on every pass rather than kept from an earlier
                // one.
                FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> arg201 = waitOnce<Config, UnitAi.Context, Action>();
                // @this is the wait and func the Consume factory, so within a pass the wait comes
                // before Consume.
                return new BindStateMachine(arg101, arg201);
            }
        }

        /// <summary>
        /// Adapter from a unit-taking factory to a Config-taking machine through delay. The other
        /// Delayed* classes below have the same shape and differ only in the factory they hold.
        /// </summary>
        [Serializable]
        internal sealed class DelayedMachine : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedMachine(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Pairs a predicate with a body for whileLoop. The predicate takes only unit, so it cannot
        /// inspect the context to decide when to stop.
        /// </summary>
        [Serializable]
        internal sealed class WhileLoopMachine : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, bool> pred;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> body;

            [DebuggerNonUserCode]
            internal WhileLoopMachine(FSharpFunc<FSharpUnit, bool> pred, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> body)
            {
                this.pred = pred;
                this.body = body;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // whileLoop receives the predicate, the body and the Config together.
                return whileLoop<Config, FSharpUnit, UnitAi.Context, Action>(pred, body, config);
            }
        }

        /// <summary>
        /// Repeats Consume-after-wait forever. The body is delayed so each pass is built fresh.
        /// </summary>
        [Serializable]
        internal sealed class LoopForeverFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            [DebuggerNonUserCode]
            internal LoopForeverFactory()
            {
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                // The condition is constant, so the loop can only end by being replaced from
                // outside.
                FSharpFunc<FSharpUnit, bool> tmp1 = new AlwaysTruePredicate();
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> consumeOnce =
                    new ConsumeOnceFactory();
                // The body goes through DelayedMachine, so ConsumeOnceFactory runs once per pass
                // instead of once when the loop is built.
                FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> arg201 = new DelayedMachine(consumeOnce);
                return new WhileLoopMachine(tmp1, arg201);
            }
        }

        /// <summary>
        /// Delay adapter used as the second half of UnlockThenLoopFactory's combine.
        /// </summary>
        [Serializable]
        internal sealed class DelayedStepMachine : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedStepMachine(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Emits Unlock first, then enters the endless Consume loop. This ordering puts the unlock
        /// before any consumption.
        /// </summary>
        [Serializable]
        internal sealed class UnlockThenLoopFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            [DebuggerNonUserCode]
            internal UnlockThenLoopFactory()
            {
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                // Unlock is the shared singleton, so building this stage allocates only UnlockStep
                // and the loop wrappers.
                WorkerAI.Action arg100 = Action.Unlock;
                UnlockStep clo1_1 = new UnlockStep(arg100);
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg101 =
                    new LoopForeverFactory();
                // combine places the Unlock step first and the delayed loop second, so the loop
                // factory runs only once the first part is done.
                return combine<Config, UnitAi.Context, Action, FSharpUnit>(clo1_1, new DelayedStepMachine(arg101));
            }
        }

        /// <summary>
        /// Delay adapter that defers UnlockThenLoopFactory inside EnableRepulsionThenFactory.
        /// </summary>
        [Serializable]
        internal sealed class DelayedFactory : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedFactory(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Turns repulsion on, then unlocks and starts the Consume loop.
        /// </summary>
        [Serializable]
        internal sealed class EnableRepulsionThenFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            [DebuggerNonUserCode]
            internal EnableRepulsionThenFactory()
            {
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                // SetRepulsion(true) is the counterpart of the SetRepulsion(false) that
                // MineSearchFactory emits before mining.
                WorkerAI.Action arg100 = Action.NewSetRepulsion(true);
                EnableRepulsionStep clo1_1 = new EnableRepulsionStep(arg100);
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> clo1_2 =
                    new UnlockThenLoopFactory();
                // Repulsion is switched first; Unlock and the Consume loop follow through the
                // delayed factory.
                return combine<Config, UnitAi.Context, Action, FSharpUnit>(clo1_1, new DelayedFactory(clo1_2));
            }
        }

        /// <summary>
        /// Delay adapter of the same shape as DelayedFactory, holding a unit-taking factory until a
        /// Config arrives.
        /// </summary>
        [Serializable]
        internal sealed class DelayedAction : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedAction(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// The inverse of IsOccupied.
        /// </summary>
        [Serializable]
        internal sealed class NotOccupiedPredicate : FSharpFunc<IUnit, bool>
        {
            [DebuggerNonUserCode]
            internal NotOccupiedPredicate()
            {
            }

            public override bool Invoke(IUnit x)
            {
                // Reads IsOccupied afresh on each call, so it follows whatever
                // WorkerBindings.IsInUse currently is.
                return !(WorkerAI.IsOccupied.Invoke(x));
            }
        }

        /// <summary>
        /// Single-action step emitting the GoTo to pos when the search found no resource.
        /// </summary>
        [Serializable]
        internal sealed class GoToStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal GoToStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// Switches to the shared idle machine once the worker has reached the spot.
        /// </summary>
        [Serializable]
        internal sealed class IdleFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            [DebuggerNonUserCode]
            internal IdleFactory()
            {
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit _arg4)
            {
                // idleImpl is read at this moment, so the idle machine comes from WorkerBindings
                // as it stands when the walk ends, not when mineImpl was called.
                return WorkerAI.idleImpl;
            }
        }

        [Serializable]
        internal sealed partial class PositionReachedPredicate : FSharpFunc<UnitAi.Context, bool>
        {
            /// <summary>
            /// The target captured from mineImpl's pos. It is the same position the preceding GoTo
            /// step sent the worker to.
            /// </summary>
            public Vec pos;

            [DebuggerNonUserCode]
            internal PositionReachedPredicate(Vec pos)
            {
                this.pos = pos;
            }

            /// <summary>
            /// True once the worker stands within its body's arrival tolerance of pos.
            /// </summary>
            public override bool Invoke(UnitAi.Context ctx) =>
                Telnobex.Geometry.Vec.inProximity(((IContext)ctx).This.Pos, Behavior.GroundBody.targetDelta, pos);
        }

        [Serializable]
        internal sealed partial class SequenceMachine : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            /// <summary>
            /// The waitUntil machine that has to finish before func runs.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this;

            internal SequenceMachine(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // Binds the wait into the idle handover with the Config passed in.
                return bind<FSharpUnit, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// Blocks until the worker is at pos, then hands over to idleImpl. Used when no resource
        /// was found.
        /// </summary>
        [Serializable]
        internal sealed class WaitUntilAtPositionFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            /// <summary>
            /// The search centre, used both as the arrival target and by PositionReachedPredicate.
            /// </summary>
            public Vec pos;

            [DebuggerNonUserCode]
            internal WaitUntilAtPositionFactory(Vec pos)
            {
                this.pos = pos;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg201 =
                    new IdleFactory();
                // Arrival uses GroundBody.targetDelta, the same tolerance Config exposes as
                // TargetDelta, so this wait agrees with the movement helpers on what counts as
                // arrived.
                FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> arg301 =
                    waitUntil<UnitAi.Context, Config, Action>(new PositionReachedPredicate(pos));
                // @this is the wait and func the idle factory, so idleImpl starts only once the
                // predicate holds.
                return new SequenceMachine(arg201, arg301);
            }
        }

        /// <summary>
        /// Delay adapter for WaitUntilAtPositionFactory, so the wait is built after the GoTo step
        /// has been emitted.
        /// </summary>
        [Serializable]
        internal sealed class DelayedMoveFactory : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedMoveFactory(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Single-action step that FindMineTargetFactory uses to emit Unlock before the mining
        /// round.
        /// </summary>
        [Serializable]
        internal sealed class UnlockTargetStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal UnlockTargetStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// Single-action step holding SetRepulsion(false), the first thing MineSearchFactory emits.
        /// </summary>
        [Serializable]
        internal sealed class DisableRepulsionStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal DisableRepulsionStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// Restarts the search around the finished resource's position. The radius is SpotRange of
        /// the unit read from the context, not the original radius.
        /// </summary>
        [Serializable]
        internal sealed class MineAtUnitFactory : FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            /// <summary>
            /// The resource of the round that just ended. Only its Pos is read, so a dead field
            /// still gives a usable centre.
            /// </summary>
            public IUnit field;

            [DebuggerNonUserCode]
            internal MineAtUnitFactory(IUnit field)
            {
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(IUnit _arg3)
            {
                // Example: with field at (10, 4) and a worker SpotRange of 6, the next search
                // covers radius 6 around (10, 4), whatever radius the previous search used.
                return mineImpl(field.Pos, _arg3.SpotRange);
            }
        }

        [Serializable]
        internal sealed partial class ContextUnitSelector : FSharpFunc<UnitAi.Context, IUnit>
        {
            [DebuggerNonUserCode]
            internal ContextUnitSelector()
            {
            }

            /// <summary>
            /// Returns the worker unit from the context. MineAtUnitFactory receives this unit and
            /// reads its SpotRange.
            /// </summary>
            public override IUnit Invoke(UnitAi.Context ctx) => ((IContext)ctx).This;
        }

        /// <summary>
        /// Lifts a context reader into a machine whose result is the value read, here the worker
        /// unit, for the bind below.
        /// </summary>
        [Serializable]
        internal sealed class UnitSelectorState : FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<UnitAi.Context, IUnit> func;

            [DebuggerNonUserCode]
            internal UnitSelectorState(FSharpFunc<UnitAi.Context, IUnit> func)
            {
                this.func = func;
            }

            public override StateMachine<IUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                // state applies func to the live context when the machine runs, not when this
                // object is built.
                return state<UnitAi.Context, IUnit, Config, Action>(func, _config);
            }
        }

        [Serializable]
        internal sealed partial class UnitSelectionBind : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>> @this;

            internal UnitSelectionBind(FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // bind passes the IUnit read by @this into MineAtUnitFactory.
                return bind<IUnit, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// Builds the restart stage: read the worker from the context, then call mineImpl around
        /// field.
        /// </summary>
        [Serializable]
        internal sealed class MineUnitFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public IUnit field;

            [DebuggerNonUserCode]
            internal MineUnitFactory(IUnit field)
            {
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit _arg2)
            {
                // Captures the finished resource so its position becomes the next search centre.
                FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg201 = new MineAtUnitFactory(field);

                FSharpFunc<UnitAi.Context, IUnit> selector = new ContextUnitSelector();
                FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, WorkerAI.Action>> arg301 = new UnitSelectorState(selector);

                // The unit reader runs first and its result feeds the restart factory.
                return new UnitSelectionBind(arg201, arg301);
            }
        }

        [Serializable]
        internal sealed partial class MineBindMachine : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this;

            internal MineBindMachine(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // @this is mineLoop and func the restart, so the restart begins only once mineLoop
                // finishes.
                return bind<FSharpUnit, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// Runs the mining round at field and, once it ends, searches again near field. Because the
        /// round ends when field is dead, the worker moves on to the next resource nearby.
        /// </summary>
        [Serializable]
        internal sealed class MineLoopFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal MineLoopFactory(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg201 = new MineUnitFactory(field);
                // mineLoop returns only a delayed wrapper here, so calling it while building the
                // bind does not recurse.
                FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> arg301 = mineLoop(pos, radius, field);
                return new MineBindMachine(arg201, arg301);
            }
        }

        /// <summary>
        /// Delay adapter that defers MineLoopFactory until the repulsion step has been emitted.
        /// </summary>
        [Serializable]
        internal sealed class DelayedMineLoop : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedMineLoop(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Turns repulsion off before the mining round. The same round also handles the approach,
        /// so units do not push the worker away from the resource while it works there.
        /// </summary>
        [Serializable]
        internal sealed class MineSearchFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal MineSearchFactory(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                WorkerAI.Action arg100 = Action.NewSetRepulsion(false);
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> clo1_1 =
                    new MineLoopFactory(pos, radius, field);
                // The repulsion switch is a single step. The delayed half then builds
                // MineLoopFactory's bind around the chosen resource.
                return combine<Config, UnitAi.Context, Action, FSharpUnit>(new DisableRepulsionStep(arg100), new DelayedMineLoop(clo1_1));
            }
        }

        /// <summary>
        /// Delay adapter that defers MineSearchFactory until Unlock has been emitted.
        /// </summary>
        [Serializable]
        internal sealed class DelayedSearch : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedSearch(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Looks up resources near pos when the machine runs, using the live world from the
        /// context.
        /// </summary>
        [Serializable]
        internal sealed class FindMineTargetFactory : FSharpFunc<IContext, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            /// <summary>
            /// Centre and radius of the search; both pass unchanged into every later stage of the
            /// round.
            /// </summary>
            public Vec pos;
            public double radius;

            [DebuggerNonUserCode]
            internal FindMineTargetFactory(Vec pos, double radius)
            {
                this.pos = pos;
                this.radius = radius;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(IContext _arg1)
            {
                // The world comes from the context that ContextBind reads at run time, so the
                // search sees current unit positions and states.
                IWorld world = _arg1.World;
                // Collects the findClusterAt result for resource-tagged units, given pos and
                // radius, into an F# list so it can be filtered and walked.
                FSharpList<IUnit> clusters = SeqModule.ToList(
                    Telnobex.Environment.World.findClusterAt(pos, radius, Unit.hasTag(DomainTypes.Tag.Resource), world));
                // Only units passing isAvailable count as free. Busy ones stay in clusters as a
                // fallback.
                FSharpList<IUnit> availables = ListModule.Filter(isAvailable, clusters);

                FSharpOption<IUnit> available;
                // Only when the search finds nothing at all is the result None, which
                // FindNearestUnit requires because it throws on empty input.
                if (availables.TailOrNull == null && clusters.TailOrNull == null)
                {
                    available = null;
                }
                else
                {
                    // Example: if clusters holds A and B and only B is available, the nearest unit
                    // is searched among availables, so B wins even when A is closer.
                    available = FindNearestUnit(_arg1, clusters, availables, null);
                }

                // A null FSharpOption is None. The worker walks to pos, waits until it arrives
                // there, then idles.
                if (available == null)
                {
                    // The walk target is pos itself, not the position of any unit.
                    WorkerAI.Action arg201 = Action.NewGoTo(pos);
                    FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> dum1 =
                        new WaitUntilAtPositionFactory(pos);
                    return combine<Config, UnitAi.Context, Action, FSharpUnit>(new GoToStep(arg201), new DelayedMoveFactory(dum1));
                }

                // available is Some here, so Value is the chosen resource.
                IUnit unit = available.Value;
                // Unlock is emitted before the mining round starts at the chosen resource.
                WorkerAI.Action arg1 = Action.Unlock;
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> search =
                    new MineSearchFactory(pos, radius, unit);
                // Unlock comes first; the delayed search factory then starts the mining round at
                // unit.
                return combine<Config, UnitAi.Context, Action, FSharpUnit>(new UnlockTargetStep(arg1), new DelayedSearch(search));
            }
        }

        /// <summary>
        /// Adapter that lets state read the context typed as IContext.
        /// </summary>
        [Serializable]
        internal sealed class ContextToInterfaceConverter : FSharpFunc<UnitAi.Context, IContext>
        {
            [DebuggerNonUserCode]
            internal ContextToInterfaceConverter()
            {
            }

            public override IContext Invoke(UnitAi.Context x)
            {
                // Returns the same context object, typed as IContext.
                return x;
            }
        }

        /// <summary>
        /// Machine whose result is the current context, consumed by ContextBind.
        /// </summary>
        [Serializable]
        internal sealed class ContextStateMachine : FSharpFunc<Config, StateMachine<IContext, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<UnitAi.Context, IContext> func;

            [DebuggerNonUserCode]
            internal ContextStateMachine(FSharpFunc<UnitAi.Context, IContext> func)
            {
                this.func = func;
            }

            public override StateMachine<IContext, UnitAi.Context, Action> Invoke(Config _config)
            {
                // The reader runs against the live context each time the machine runs.
                return state<UnitAi.Context, IContext, Config, Action>(func, _config);
            }
        }

        [Serializable]
        internal sealed partial class ContextBind : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IContext, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<IContext, UnitAi.Context, Action>> @this;

            internal ContextBind(FSharpFunc<IContext, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<IContext, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // bind hands the IContext read by @this to FindMineTargetFactory.
                return bind<IContext, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// Captures the current context as IContext so the target search can read the world and the
        /// worker's position.
        /// </summary>
        [Serializable]
        internal sealed class MineSearchStarter : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;

            [DebuggerNonUserCode]
            internal MineSearchStarter(Vec pos, double radius)
            {
                this.pos = pos;
                this.radius = radius;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                FSharpFunc<IContext, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg201 =
                    new FindMineTargetFactory(pos, radius);
                FSharpFunc<Config, StateMachine<IContext, UnitAi.Context, Action>> arg301 =
                    new ContextStateMachine(new ContextToInterfaceConverter());
                // The context reader runs first, and its result drives the target search.
                return new ContextBind(arg201, arg301);
            }
        }

        /// <summary>
        /// Delay adapter that mineImpl returns; its Invoke is where the search chain is built.
        /// </summary>
        [Serializable]
        internal sealed class DelayedSearchStarter : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedSearchStarter(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Measures from the captured Origin, the worker's position when the search ran, to any
        /// Vec.
        /// </summary>
        [Serializable]
        internal sealed class DistanceFromPosition : FSharpFunc<Vec, double>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Vec Origin;

            [DebuggerNonUserCode]
            internal DistanceFromPosition(Vec origin)
            {
                this.Origin = origin;
            }

            public override double Invoke(Vec b)
            {
                // Origin is fixed at construction, so every candidate is measured against the same
                // point.
                return Telnobex.Geometry.Vec.distance(Origin, b);
            }
        }

        /// <summary>
        /// Projects a unit to its Pos and applies the captured distance. It is the measure used
        /// when no free resource exists and the whole cluster is ranked.
        /// </summary>
        [Serializable]
        internal sealed class UnitDistanceToPosition : FSharpFunc<IUnit, double>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Vec, double> func2;

            [DebuggerNonUserCode]
            internal UnitDistanceToPosition(FSharpFunc<Vec, double> func2)
            {
                this.func2 = func2;
            }

            public override double Invoke(IUnit x)
            {
                // Pos is read once per candidate during the scan in FindNearestUnit.
                return func2.Invoke(x.Pos);
            }
        }

        /// <summary>
        /// Computes the same distance as DistanceFromPosition, paired with UnitDistanceToTarget for
        /// the list of free resources.
        /// </summary>
        [Serializable]
        internal sealed class DistanceToPosition : FSharpFunc<Vec, double>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Vec Origin;

            [DebuggerNonUserCode]
            internal DistanceToPosition(Vec origin)
            {
                this.Origin = origin;
            }

            public override double Invoke(Vec b)
            {
                return Telnobex.Geometry.Vec.distance(Origin, b);
            }
        }

        /// <summary>
        /// Projects a unit to its Pos for ranking the free resources.
        /// </summary>
        [Serializable]
        internal sealed class UnitDistanceToTarget : FSharpFunc<IUnit, double>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Vec, double> func2;

            [DebuggerNonUserCode]
            internal UnitDistanceToTarget(FSharpFunc<Vec, double> func2)
            {
                this.func2 = func2;
            }

            public override double Invoke(IUnit x)
            {
                return func2.Invoke(x.Pos);
            }
        }

        /// <summary>
        /// Finishes immediately without emitting any action. Used when the resource is already
        /// dead, which ends the mining round.
        /// </summary>
        [Serializable]
        internal sealed class EmptyActionMachine : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerNonUserCode]
            internal EmptyActionMachine()
            {
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config a)
            {
                // An empty action list with a unit result, so the enclosing bind moves on to its
                // continuation at once.
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<WorkerAI.Action>.Empty);
            }
        }

        /// <summary>
        /// Single-action step holding the GoTo toward field's position.
        /// </summary>
        [Serializable]
        internal sealed class MoveToStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal MoveToStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// Single-action step holding TryStartMining for field.
        /// </summary>
        [Serializable]
        internal sealed class TryStartMiningStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal TryStartMiningStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// Single-action step holding FinishMining for field.
        /// </summary>
        [Serializable]
        internal sealed class FinishMiningStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal FinishMiningStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// Single-action step holding the shared Deposit action.
        /// </summary>
        [Serializable]
        internal sealed class DepositStep : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Action item;

            [DebuggerNonUserCode]
            internal DepositStep(Action item)
            {
                this.item = item;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
            }
        }

        /// <summary>
        /// Captures the values mineLoop needs, so the next round is built only when this factory
        /// runs.
        /// </summary>
        [Serializable]
        internal sealed class MineLoopDeferred : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal MineLoopDeferred(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                // Runs only when the delay wrapper is invoked, after Deposit has been emitted.
                return mineLoop(pos, radius, field);
            }
        }

        /// <summary>
        /// Delay adapter that defers MineLoopDeferred until after Deposit.
        /// </summary>
        [Serializable]
        internal sealed class DelayedMineLoopDeferred : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedMineLoopDeferred(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Deposits at storage, then starts the next round at the same resource. The deferred
        /// mineLoop keeps the cycle from being built eagerly.
        /// </summary>
        [Serializable]
        internal sealed class DepositThenMineFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal DepositThenMineFactory(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit _arg9)
            {
                WorkerAI.Action arg100 = Action.Deposit;
                DepositStep clo1_1 = new DepositStep(arg100);
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> clo1_2 =
                    new MineLoopDeferred(pos, radius, field);
                // pos and radius pass through unchanged, so a later restart from WaitResultHandler
                // still searches the original area.
                return combine<Config, UnitAi.Context, Action, FSharpUnit>(clo1_1, new DelayedMineLoopDeferred(clo1_2));
            }
        }

        /// <summary>
        /// Adapts goToUnit's IMobile-taking machine to the Config-taking form the other steps use.
        /// </summary>
        [Serializable]
        internal sealed class GoToUnitMachine : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IMobile<Action>, StateMachine<FSharpUnit, UnitAi.Context, Action>> GoToUnitFactory;

            [DebuggerNonUserCode]
            internal GoToUnitMachine(FSharpFunc<IMobile<Action>, StateMachine<FSharpUnit, UnitAi.Context, Action>> goToUnitFactory)
            {
                this.GoToUnitFactory = goToUnitFactory;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config arg10)
            {
                // Config implements IMobile<Action>, so the Config itself is passed and supplies
                // GoTo, Consume, Filter and TargetDelta.
                return GoToUnitFactory.Invoke(arg10);
            }
        }

        [Serializable]
        internal sealed partial class DepositBind : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this;

            internal DepositBind(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // @this is the walk to storage and func the deposit stage.
                return bind<FSharpUnit, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// Walks to the storage unit found by the search, then deposits and loops.
        /// </summary>
        [Serializable]
        internal sealed class GoToUnitSequence : FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal GoToUnitSequence(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(IUnit _arg8)
            {
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg201 =
                    new DepositThenMineFactory(pos, radius, field);
                // _arg8 is the storage unit from keepSearching. goToUnit builds the walk to it
                // through the IMobile members of Config.
                FSharpFunc<IMobile<Action>, StateMachine<FSharpUnit, UnitAi.Context, Action>> arg3 =
                    goToUnit<Action, UnitAi.Context>(_arg8);
                FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> arg301 = new GoToUnitMachine(arg3);
                // The deposit stage runs only once the walk has finished.
                return new DepositBind(arg201, arg301);
            }
        }

        [Serializable]
        internal sealed partial class GoToUnitBind : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>> @this;

            internal GoToUnitBind(FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // bind passes the storage unit found by @this into GoToUnitSequence.
                return bind<IUnit, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// Keeps searching until a unit tagged Storage turns up. The result is the storage to walk
        /// to.
        /// </summary>
        [Serializable]
        internal sealed class KeepSearchingFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal KeepSearchingFactory(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg201 =
                    new GoToUnitSequence(pos, radius, field);
                // The predicate only checks the Storage tag. Which unit is chosen when several
                // match is decided inside keepSearching.
                FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>> arg301 =
                    keepSearching<Config, UnitAi.Context, WorkerAI.Action>(Unit.hasTag(DomainTypes.Tag.Storage));
                return new GoToUnitBind(arg201, arg301);
            }
        }

        /// <summary>
        /// Delay adapter that defers the storage search until FinishMining has been emitted.
        /// </summary>
        [Serializable]
        internal sealed class DelayedKeepSearching : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedKeepSearching(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Emits FinishMining for field, then carries the yield to storage.
        /// </summary>
        [Serializable]
        internal sealed class FinishMiningThenLoopFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal FinishMiningThenLoopFactory(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit _arg7)
            {
                // field is the resource chosen by the search, not a unit read from the context.
                WorkerAI.Action arg100 = Action.NewFinishMining(field);
                FinishMiningStep clo1_1 = new FinishMiningStep(arg100);
                FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> clo1_2 =
                    new KeepSearchingFactory(pos, radius, field);
                // FinishMining first, then the storage search, walk and deposit.
                return combine<Config, UnitAi.Context, Action, FSharpUnit>(clo1_1, new DelayedKeepSearching(clo1_2));
            }
        }

        [Serializable]
        internal sealed partial class FinishMiningBind : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this;

            internal FinishMiningBind(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // @this is the 5.0 wait and func the finish stage.
                return bind<FSharpUnit, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// Returns the same empty result as EmptyActionMachine; used when the InUse tag is missing
        /// after the attempt.
        /// </summary>
        [Serializable]
        internal sealed class NoActionMachine : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerNonUserCode]
            internal NoActionMachine()
            {
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config a)
            {
                // No actions and a unit result, so the round ends and MineBindMachine moves on to
                // the restart.
                return StateMachine<FSharpUnit, UnitAi.Context, Action>.NewValue(null, FSharpList<WorkerAI.Action>.Empty);
            }
        }

        /// <summary>
        /// Checks the unit read from the context after TryStartMining. Only if it carries the InUse
        /// tag does the worker wait 5.0, finish mining and deposit. Otherwise it emits nothing and
        /// the round ends, so the caller searches again.
        /// </summary>
        [Serializable]
        internal sealed class WaitWhileInUseFactory : FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal WaitWhileInUseFactory(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(IUnit _arg6)
            {
                // Tags is read from the worker unit given by the context, at the moment this step
                // runs after the single wait.
                if (_arg6.Tags.Contains(DomainTypes.Tag.InUse))
                {
                    FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg201 =
                        new FinishMiningThenLoopFactory(pos, radius, field);
                    // The worker stays put for 5.0 before FinishMining is emitted.
                    FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> arg301 = waitFor<Config, UnitAi.Context, Action>(5.0);
                    // The 5.0 wait runs first and the finish stage follows it.
                    return new FinishMiningBind(arg201, arg301);
                }
                else
                    return new NoActionMachine();
            }
        }

        [Serializable]
        internal sealed partial class ContextUnitProvider : FSharpFunc<UnitAi.Context, IUnit>
        {
            [DebuggerNonUserCode]
            internal ContextUnitProvider()
            {
            }

            /// <summary>
            /// Returns the worker unit from the context for the InUse check.
            /// </summary>
            public override IUnit Invoke(UnitAi.Context ctx) => ((IContext)ctx).This;
        }

        /// <summary>
        /// Machine whose result is the worker unit, read from the live context.
        /// </summary>
        [Serializable]
        internal sealed class UnitContextState : FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<UnitAi.Context, IUnit> func;

            [DebuggerNonUserCode]
            internal UnitContextState(FSharpFunc<UnitAi.Context, IUnit> func)
            {
                this.func = func;
            }

            public override StateMachine<IUnit, UnitAi.Context, Action> Invoke(Config _config)
            {
                return state<UnitAi.Context, IUnit, Config, Action>(func, _config);
            }
        }

        [Serializable]
        internal sealed partial class UnitContextBind : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>> @this;

            internal UnitContextBind(FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // bind passes the worker unit into WaitWhileInUseFactory.
                return bind<IUnit, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// Reads the current unit from the context and decides whether mining actually began.
        /// </summary>
        [Serializable]
        internal sealed class InUseWaitFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal InUseWaitFactory(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                FSharpFunc<IUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg201 =
                    new WaitWhileInUseFactory(pos, radius, field);
                FSharpFunc<UnitAi.Context, IUnit> provider = new ContextUnitProvider();
                FSharpFunc<Config, StateMachine<IUnit, UnitAi.Context, Action>> arg301 = new UnitContextState(provider);
                // The unit reader runs first, and its result decides between finishing the job and
                // ending the round.
                return new UnitContextBind(arg201, arg301);
            }
        }

        /// <summary>
        /// Delays the InUse check until after the waitOnce that combine places before it.
        /// </summary>
        [Serializable]
        internal sealed class DelayedInUseWait : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedInUseWait(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// Handles the result of waiting for the resource. Tag 0 abandons this resource and
        /// restarts the whole search at pos with radius. Any other result tries to mine field.
        /// </summary>
        [Serializable]
        internal sealed class WaitResultHandler :
            FSharpFunc<WaitWithTimeoutResult, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal WaitResultHandler(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(WaitWithTimeoutResult
                _arg5)
            {
                if (_arg5.Tag == 0)
                {
                    // Restarts with the original pos and radius, not field's position, so the
                    // worker searches the first area again.
                    return mineImpl(pos, radius);
                }
                else
                {
                    // TryStartMining comes first and its lock takes effect when that step's effects
                    // are applied, so the worker waits one step and the InUse check that follows
                    // sees the outcome of the attempt.
                    WorkerAI.Action arg100 = Action.NewTryStartMining(field);
                    TryStartMiningStep clo1_1 = new TryStartMiningStep(arg100);
                    FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> clo1_2 =
                        new InUseWaitFactory(pos, radius, field);
                    // The nested combine gives the order TryStartMining, one wait, then the InUse
                    // check.
                    return combine<Config, UnitAi.Context, Action, FSharpUnit>(clo1_1, combine<Config, UnitAi.Context, Action, FSharpUnit>(waitOnce<Config, UnitAi.Context, Action>(), new DelayedInUseWait(clo1_2)));
                }
            }
        }

        [Serializable]
        internal sealed partial class UnitAliveCheck : FSharpFunc<UnitAi.Context, bool>
        {
            /// <summary>
            /// Example: a worker radius of 0.5 and a field radius of 1.5 give a contact distance of
            /// 2.0, so the check can hold once the centres are within 2.0 under inProximity, and
            /// only while field is not dead.
            /// </summary>
            public IUnit field;

            [DebuggerNonUserCode]
            internal UnitAliveCheck(IUnit field)
            {
                this.field = field;
            }

            /// <summary>
            /// True once the worker touches the living field, so mining can start.
            /// </summary>
            public override bool Invoke(UnitAi.Context ctx) =>
                !field.Dead && Telnobex.Geometry.Vec.inProximity(((IContext)ctx).This.Pos, ((IContext)ctx).This.Radius + field.Radius, field.Pos);
        }

        [Serializable]
        internal sealed partial class WaitResultBind : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<WaitWithTimeoutResult, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Config, StateMachine<WaitWithTimeoutResult, UnitAi.Context, Action>> @this;

            internal WaitResultBind(FSharpFunc<WaitWithTimeoutResult, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func, FSharpFunc<Config, StateMachine<WaitWithTimeoutResult, UnitAi.Context, Action>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                // bind passes the WaitWithTimeoutResult into WaitResultHandler.
                return bind<WaitWithTimeoutResult, Config, FSharpUnit, UnitAi.Context, Action>(func, @this, config);
            }
        }

        /// <summary>
        /// Waits up to 4.0 or until the UnitAliveCheck on field holds, whichever comes first. The
        /// handler then branches on which of the two happened.
        /// </summary>
        [Serializable]
        internal sealed class WaitOrUntilFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal WaitOrUntilFactory(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                FSharpFunc<WaitWithTimeoutResult, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> arg201 =
                    new WaitResultHandler(pos, radius, field);
                FSharpFunc<Config, StateMachine<WaitWithTimeoutResult, UnitAi.Context, Action>> arg301 =
                    waitForOrUntil<UnitAi.Context, Config, Action>(4.0, new UnitAliveCheck(field));
                // The handler receives the wait result and chooses between restarting the search
                // and attempting to mine.
                return new WaitResultBind(arg201, arg301);
            }
        }

        /// <summary>
        /// Delay adapter that defers the wait until the GoTo toward field has been emitted.
        /// </summary>
        [Serializable]
        internal sealed class DelayedWaitOrUntil : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedWaitOrUntil(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }

        /// <summary>
        /// A dead resource ends the round at once with no actions. Otherwise the worker moves to
        /// field's current position and then waits on it.
        /// </summary>
        [Serializable]
        internal sealed class GoToLivingUnitFactory : FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>>
        {
            public Vec pos;
            public double radius;
            public IUnit field;

            [DebuggerNonUserCode]
            internal GoToLivingUnitFactory(Vec pos, double radius, IUnit field)
            {
                this.pos = pos;
                this.radius = radius;
                this.field = field;
            }

            public override FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>> Invoke(FSharpUnit unitVar)
            {
                // Dead is read when the round starts, not when mineLoop was called, so a field
                // that died during an earlier deposit is noticed here.
                if (field.Dead)
                {
                    return new EmptyActionMachine();
                }
                else
                {
                    // field.Pos is read when the step runs, so a resource that has moved is still
                    // reached.
                    WorkerAI.Action arg100 = Action.NewGoTo(field.Pos);
                    MoveToStep clo1_1 = new MoveToStep(arg100);
                    FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> clo1_2 =
                        new WaitOrUntilFactory(pos, radius, field);
                    // The GoTo step comes first, and the delayed wait on field follows.
                    return combine<Config, UnitAi.Context, Action, FSharpUnit>(clo1_1, new DelayedWaitOrUntil(clo1_2));
                }
            }
        }

        /// <summary>
        /// The delay wrapper that mineLoop returns; its Invoke is where the dead check and the GoTo
        /// are decided.
        /// </summary>
        [Serializable]
        internal sealed class DelayedGoToFactory : FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func;

            [DebuggerNonUserCode]
            internal DelayedGoToFactory(FSharpFunc<FSharpUnit, FSharpFunc<Config, StateMachine<FSharpUnit, UnitAi.Context, Action>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpUnit, UnitAi.Context, Action> Invoke(Config config)
            {
                return delay<Config, FSharpUnit, UnitAi.Context, Action>(func, config);
            }
        }
    }
}
