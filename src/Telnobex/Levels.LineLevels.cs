/*
 * Builds two test levels that each place a row of friendly shells facing a row of enemy shells,
 * plus small script pieces that spawn units next to an indicator. In each level a two-argument
 * closure makes a 100x100 empty map, puts a different vector into one map field and wraps the map
 * in a World. It then walks a hand-written state-machine sequence that yields the shells, adding
 * each one to that world. The script classes are F# closures over a world and an indicator. A
 * volley step pairs a short wait with a continuation that adds one unit at a position offset from
 * the indicator.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core.CompilerServices;
using FSharpUnit = Microsoft.FSharp.Core.Unit;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using ScriptMachine = Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.ScriptState, Telnobex.GlobalEffect>;
using ScriptStep = Microsoft.FSharp.Core.FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.ScriptState, Telnobex.GlobalEffect>>;
using ScriptContinuation = Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.ScriptState, Telnobex.GlobalEffect>>>;

namespace Telnobex
{
    public static partial class Levels
    {
        internal sealed partial class MarineShellSequence : GeneratedSequenceBase<Telnobex.Unit.Marine.Shell>
        {
            /// <summary>
            /// Resumable step. It returns 1 with `current` set when a shell is yielded, and 0 once
            /// finished. Each range value yields two shells: a friendly one at x=400, then an enemy
            /// one at x=1600, both at y=(Index+1)*50.
            /// </summary>
            public override int GenerateNext(ref IEnumerable<Telnobex.Unit.Marine.Shell> next)
            {
                bool advance = true;
                switch (State)
                {
                    // State 1 is only held briefly inside the default branch. Resuming in it skips
                    // MoveNext, which ends the sequence.
                    case 1:
                        advance = false;
                        break;
                    // Second half of a pair. It reuses the Index that the friendly shell just
                    // used, so both shells of a row share one y.
                    case 2:
                        State = 3;
                        current = new Telnobex.Unit.Marine.Shell(world, Telnobex.Geometry.DomainTypes.vec(80d * 20d, (Index + 1) * 50d), DomainTypes.Team.Enemy);
                        return 1;
                    // Index is reset here, but MoveNext below overwrites it before it is read
                    // again.
                    case 3:
                        Index = 0;
                        break;
                    // Terminal state. Later calls keep returning 0 without touching the
                    // enumerator.
                    case 4:
                        current = null;
                        return 0;
                    // First call: enumerate the F# range 0..1..30. That range includes 30, so it
                    // gives 31 rows and 62 shells, with y running from 50 up to 1550.
                    default:
                        @enum = Microsoft.FSharp.Core.Operators.OperatorIntrinsics.RangeInt32(0, 1, 30).GetEnumerator();
                        State = 1;
                        break;
                }

                // Friendly shell of row Index. For example, Index 2 gives position (400, 150).
                // Setting State 2 makes the next call emit the enemy partner.
                if (advance && @enum.MoveNext())
                {
                    Index = @enum.Current;
                    State = 2;
                    current = new Telnobex.Unit.Marine.Shell(world, Telnobex.Geometry.DomainTypes.vec(20d * 20d, (Index + 1) * 50d), DomainTypes.Team.Friendly);
                    return 1;
                }

                // The range is exhausted. Disposing and nulling `@enum` before reaching state 4
                // means that Close finds nothing left to release.
                State = 4;
                @enum?.Dispose();
                @enum = null;
                current = null;
                return 0;
            }

            /// <summary>
            /// Ends iteration early. It disposes the range enumerator only if iteration had
            /// started, meaning State is not 0.
            /// </summary>
            public override void Close()
            {
                Exception error = null;
                // State is set to 4 before Dispose runs, so a throwing Dispose still ends the loop
                // after one pass. The exception is kept and rethrown once the state is final.
                while (State != 4)
                {
                    try
                    {
                        if (State != 0)
                        {
                            State = 4;
                            @enum?.Dispose();
                        }
                        State = 4;
                        current = null;
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                }
                if (error != null)
                {
                    throw error;
                }
            }

            /// <summary>
            /// True only while iterating is under way, which is the only time the enumerator holds
            /// a range enumerator that needs closing.
            /// </summary>
            public override bool CheckClose => State != 0 && State != 4;

            public override Telnobex.Unit.Marine.Shell LastGenerated => current;

            /// <summary>
            /// Every fresh enumerator starts at state 0 with no range enumerator, sharing only
            /// `world`. Enumerating twice therefore creates a new set of shells each time.
            /// </summary>
            public override IEnumerator<Telnobex.Unit.Marine.Shell> GetFreshEnumerator()
            {
                return new MarineShellSequence(world, 0, null, 0, null);
            }
        }

        /// <summary>
        /// Level factory. It is called with a resource manager and a random source, and returns a
        /// populated World.
        /// </summary>
        internal sealed class LineOfFireLevel : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Telnobex.Presentation.DomainTypes.IResourceManager, Telnobex.Common.DomainTypes.IRandom, World>
        {
            internal LineOfFireLevel()
            {
            }

            public override World Invoke(Telnobex.Presentation.DomainTypes.IResourceManager resourceManager, Telnobex.Common.DomainTypes.IRandom random)
            {
                // The random source is passed to the map builder, so map details can differ
                // between runs even though the shell layout is fixed.
                DomainTypes.WorldMap emptyMap = Telnobex.Environment.WorldMap.emptyFromSize(new Telnobex.Common.DomainTypes.VecI(100, 100), random, true);
                // Copies the empty map field by field, replacing only the fifth field with (1000,
                // 1000), the centre of a 100-tile side scaled by 20.
                DomainTypes.WorldMap worldMap = new DomainTypes.WorldMap(emptyMap.tiles, emptyMap.model, emptyMap.shadows, emptyMap.edges, Telnobex.Geometry.DomainTypes.vec(50d * 20d, 50d * 20d), emptyMap.enemySpawnPoints, emptyMap.grid, emptyMap.moreDoodads, emptyMap.doodads, emptyMap.modifiedAt);
                World world = new World(resourceManager, worldMap);
                // The sequence is lazy, so the shells are created and added one at a time during
                // this iteration, in yield order: friendly, enemy, friendly, and so on.
                SeqModule.Iterate<Telnobex.Unit.Marine.Shell>(new MarineShellAdder(world), new MarineShellSequence(world, 0, null, 0, null));
                return world;
            }
        }

        /// <summary>
        /// Per-item action for WraithShellSequence. It adds each yielded shell to the captured
        /// world.
        /// </summary>
        internal sealed class AddWraithShellAction : Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Wraith.Shell, FSharpUnit>
        {
            public World world;

            internal AddWraithShellAction(World world)
            {
                this.world = world;
            }

            public override FSharpUnit Invoke(Telnobex.Unit.Wraith.Shell shell)
            {
                world.Add(shell);
                // F# unit is represented as null here.
                return null;
            }
        }

        /// <summary>
        /// Same states, range and positions as MarineShellSequence, but it yields Wraith shells: a
        /// friendly one at x=400 and an enemy one at x=1600 for each row.
        /// </summary>
        internal sealed class WraithShellSequence : GeneratedSequenceBase<Telnobex.Unit.Wraith.Shell>
        {
            public World world;
            public int Index;
            public IEnumerator<int> @enum;
            public int State;
            public Telnobex.Unit.Wraith.Shell current;

            public WraithShellSequence(World world, int index, IEnumerator<int> @enum, int state, Telnobex.Unit.Wraith.Shell current)
            {
                this.world = world;
                this.Index = index;
                this.@enum = @enum;
                this.State = state;
                this.current = current;
            }

            /// <summary>
            /// Same state transitions as MarineShellSequence.GenerateNext: 0 to 1 to 2 to 3, back
            /// to 2 while the range lasts, and 4 at the end.
            /// </summary>
            public override int GenerateNext(ref IEnumerable<Telnobex.Unit.Wraith.Shell> next)
            {
                bool advance = true;
                switch (State)
                {
                    case 1:
                        advance = false;
                        break;
                    case 2:
                        State = 3;
                        current = new Telnobex.Unit.Wraith.Shell(world, Telnobex.Geometry.DomainTypes.vec(80d * 20d, (Index + 1) * 50d), DomainTypes.Team.Enemy);
                        return 1;
                    case 3:
                        Index = 0;
                        break;
                    case 4:
                        current = null;
                        return 0;
                    default:
                        // The range is inclusive of 30, giving 31 rows.
                        @enum = Microsoft.FSharp.Core.Operators.OperatorIntrinsics.RangeInt32(0, 1, 30).GetEnumerator();
                        State = 1;
                        break;
                }

                if (advance && @enum.MoveNext())
                {
                    Index = @enum.Current;
                    State = 2;
                    current = new Telnobex.Unit.Wraith.Shell(world, Telnobex.Geometry.DomainTypes.vec(20d * 20d, (Index + 1) * 50d), DomainTypes.Team.Friendly);
                    return 1;
                }

                State = 4;
                @enum?.Dispose();
                @enum = null;
                current = null;
                return 0;
            }

            public override void Close()
            {
                Exception error = null;
                while (State != 4)
                {
                    try
                    {
                        if (State != 0)
                        {
                            State = 4;
                            @enum?.Dispose();
                        }
                        State = 4;
                        current = null;
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                }
                if (error != null)
                {
                    throw error;
                }
            }

            public override bool CheckClose => State != 0 && State != 4;

            public override Telnobex.Unit.Wraith.Shell LastGenerated => current;

            public override IEnumerator<Telnobex.Unit.Wraith.Shell> GetFreshEnumerator()
            {
                return new WraithShellSequence(world, 0, null, 0, null);
            }
        }

        /// <summary>
        /// Same map setup as LineOfFireLevel, populated with Wraith shells instead.
        /// </summary>
        internal sealed class LineOfWraithLevel : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Telnobex.Presentation.DomainTypes.IResourceManager, Telnobex.Common.DomainTypes.IRandom, World>
        {
            internal LineOfWraithLevel()
            {
            }

            public override World Invoke(Telnobex.Presentation.DomainTypes.IResourceManager resourceManager, Telnobex.Common.DomainTypes.IRandom random)
            {
                DomainTypes.WorldMap emptyMap = Telnobex.Environment.WorldMap.emptyFromSize(new Telnobex.Common.DomainTypes.VecI(100, 100), random, true);
                DomainTypes.WorldMap worldMap = new DomainTypes.WorldMap(emptyMap.tiles, emptyMap.model, emptyMap.shadows, emptyMap.edges, Telnobex.Geometry.DomainTypes.vec(50d * 20d, 50d * 20d), emptyMap.enemySpawnPoints, emptyMap.grid, emptyMap.moreDoodads, emptyMap.doodads, emptyMap.modifiedAt);
                World world = new World(resourceManager, worldMap);
                SeqModule.Iterate<Telnobex.Unit.Wraith.Shell>(new AddWraithShellAction(world), new WraithShellSequence(world, 0, null, 0, null));
                return world;
            }
        }

        /// <summary>
        /// Marks the last objective in a UI filter as done. It keeps move, camera and
        /// abilityProcessor unchanged.
        /// </summary>
        internal sealed class UIFilterUpdater : Microsoft.FSharp.Core.FSharpFunc<DomainTypes.UIFilter, DomainTypes.UIFilter>
        {
            internal UIFilterUpdater()
            {
            }

            public override DomainTypes.UIFilter Invoke(DomainTypes.UIFilter uiFilter)
            {
                bool move = uiFilter.move;
                bool camera = uiFilter.camera;
                Microsoft.FSharp.Core.FSharpFunc<DomainTypes.AbilityInfo, Microsoft.FSharp.Core.FSharpOption<DomainTypes.AbilityInfo>> abilityProcessor = uiFilter.abilityProcessor;
                // Reverse, drop the head, then reverse again gives every objective except the
                // last. An empty objectives list makes ListModule.Tail throw, so at least one
                // objective is required.
                FSharpList<Tuple<bool, string>> earlierObjectives = ListModule.Reverse(ListModule.Tail(ListModule.Reverse(uiFilter.objectives)));
                Tuple<bool, string> lastObjective = ListModule.Last(uiFilter.objectives);
                // Only the flag changes; the text is kept. For example, [(false,"A"); (false,"B")]
                // becomes [(false,"A"); (true,"B")].
                FSharpList<Tuple<bool, string>> completed = FSharpList<Tuple<bool, string>>.Cons(new Tuple<bool, string>(true, lastObjective.Item2), FSharpList<Tuple<bool, string>>.Empty);
                return new DomainTypes.UIFilter(move, camera, abilityProcessor, Microsoft.FSharp.Core.Operators.op_Append(earlierObjectives, completed));
            }
        }

        /// <summary>
        /// Ability processor that returns None, represented as null, for every AbilityInfo it
        /// receives.
        /// </summary>
        internal sealed class NullAbilityFilter : Microsoft.FSharp.Core.FSharpFunc<DomainTypes.AbilityInfo, Microsoft.FSharp.Core.FSharpOption<DomainTypes.AbilityInfo>>
        {
            internal NullAbilityFilter()
            {
            }

            public override Microsoft.FSharp.Core.FSharpOption<DomainTypes.AbilityInfo> Invoke(DomainTypes.AbilityInfo info)
            {
                return null;
            }
        }

        /// <summary>
        /// Script step that finishes at once with unit and exactly one effect, the captured item.
        /// It ignores the world it is given.
        /// </summary>
        internal sealed class SingleEffectMachine : ScriptStep
        {
            public GlobalEffect item;

            internal SingleEffectMachine(GlobalEffect item)
            {
                this.item = item;
            }

            public override ScriptMachine Invoke(World config)
            {
                return ScriptMachine.NewValue(null, FSharpList<GlobalEffect>.Cons(item, FSharpList<GlobalEffect>.Empty));
            }
        }

        /// <summary>
        /// Terminal step for SpawnFriendlyShellStep. It finishes with unit and no effects.
        /// </summary>
        internal sealed class ShellSpawnDoneStateMachine : ScriptStep
        {
            internal ShellSpawnDoneStateMachine()
            {
            }

            public override ScriptMachine Invoke(World world)
            {
                return ScriptMachine.NewValue(null, FSharpList<GlobalEffect>.Empty);
            }
        }

        /// <summary>
        /// Continuation that runs after the wait in FriendlyVolleyStep and adds one friendly marine
        /// shell.
        /// </summary>
        internal sealed class SpawnFriendlyShellStep : ScriptContinuation
        {
            public World world;
            public Telnobex.Unit.Indicator indicator;
            public int index;

            internal SpawnFriendlyShellStep(World world, Telnobex.Unit.Indicator indicator, int index)
            {
                this.world = world;
                this.indicator = indicator;
                this.index = index;
            }

            public override ScriptStep Invoke(FSharpUnit unit)
            {
                // The indicator position is read when the continuation runs, not when the step is
                // built, so the shell follows the indicator's position at that moment.
                Vec origin = indicator.Pos;
                // Places the shell 100 to the right of the indicator. Index 0 gives y offset -75
                // and index 3 gives +75, so indices 0 to 3 sit symmetrically about the indicator
                // at 50 apart.
                Vec offset = Telnobex.Geometry.DomainTypes.vec(100d, (index - 1.5) * 50d);
                Telnobex.Unit.Marine.Shell shell = new Telnobex.Unit.Marine.Shell(world, origin + offset, DomainTypes.Team.Friendly);
                world.Add(shell);
                return new ShellSpawnDoneStateMachine();
            }
        }

        internal sealed partial class ChainedBindStep : ScriptStep
        {
            public ScriptContinuation func;
            public ScriptStep @this;
            internal ChainedBindStep(ScriptContinuation func, ScriptStep @this) { this.func = func; this.@this = @this; }

            /// <summary>
            /// Passes the continuation, the inner step and the world to StateMachine.Detail.bind,
            /// which joins the two into one step.
            /// </summary>
            public override ScriptMachine Invoke(World config)
            {
                return Telnobex.Behavior.StateMachine.Detail.bind<FSharpUnit, World, FSharpUnit, ScriptState, GlobalEffect>(func, @this, config);
            }
        }

        /// <summary>
        /// Maps a volley index to a step made of a 0.5 wait bound to a friendly-shell spawn for
        /// that index.
        /// </summary>
        internal sealed class FriendlyVolleyStep : Microsoft.FSharp.Core.FSharpFunc<int, ScriptStep>
        {
            public World world;
            public Telnobex.Unit.Indicator indicator;

            internal FriendlyVolleyStep(World world, Telnobex.Unit.Indicator indicator)
            {
                this.world = world;
                this.indicator = indicator;
            }

            public override ScriptStep Invoke(int index)
            {
                ScriptContinuation spawn = new SpawnFriendlyShellStep(world, indicator, index);
                // Each call builds its own wait step, so separate indices do not share timing
                // state.
                ScriptStep wait = Telnobex.Behavior.StateMachine.waitFor<World, ScriptState, GlobalEffect>(0.5);
                return new ChainedBindStep(spawn, wait);
            }
        }

        /// <summary>
        /// Terminal step for SpawnEnemyShellStep. It ends with unit and no effects.
        /// </summary>
        internal sealed class NoOpStateMachine : ScriptStep
        {
            internal NoOpStateMachine()
            {
            }

            public override ScriptMachine Invoke(World world)
            {
                return ScriptMachine.NewValue(null, FSharpList<GlobalEffect>.Empty);
            }
        }

        /// <summary>
        /// Continuation used by DelayedVolleyStep. It adds one enemy marine shell near the
        /// indicator.
        /// </summary>
        internal sealed class SpawnEnemyShellStep : ScriptContinuation
        {
            public World world;
            public Telnobex.Unit.Indicator indicator;
            public int index;

            internal SpawnEnemyShellStep(World world, Telnobex.Unit.Indicator indicator, int index)
            {
                this.world = world;
                this.indicator = indicator;
                this.index = index;
            }

            public override ScriptStep Invoke(FSharpUnit unit)
            {
                Vec origin = indicator.Pos;
                // Places the shell 550 to the right of the indicator, with the same per-index
                // vertical spacing as the friendly shells. For example, index 1 gives offset (550,
                // -25).
                Vec offset = Telnobex.Geometry.DomainTypes.vec(550d, (index - 1.5) * 50d);
                Telnobex.Unit.Marine.Shell shell = new Telnobex.Unit.Marine.Shell(world, origin + offset, DomainTypes.Team.Enemy);
                world.Add(shell);
                return new NoOpStateMachine();
            }
        }

        internal sealed partial class DelayedBindStep : ScriptStep
        {
            public ScriptContinuation func;
            public ScriptStep @this;
            internal DelayedBindStep(ScriptContinuation func, ScriptStep @this) { this.func = func; this.@this = @this; }

            /// <summary>
            /// Same binding as ChainedBindStep, here joining a 0.1 wait to an enemy-shell spawn.
            /// </summary>
            public override ScriptMachine Invoke(World config)
            {
                return Telnobex.Behavior.StateMachine.Detail.bind<FSharpUnit, World, FSharpUnit, ScriptState, GlobalEffect>(func, @this, config);
            }
        }

        /// <summary>
        /// Maps a volley index to a step made of a 0.1 wait bound to an enemy-shell spawn, a
        /// shorter delay than the friendly volley uses.
        /// </summary>
        internal sealed class DelayedVolleyStep : Microsoft.FSharp.Core.FSharpFunc<int, ScriptStep>
        {
            public World world;
            public Telnobex.Unit.Indicator indicator;

            internal DelayedVolleyStep(World world, Telnobex.Unit.Indicator indicator)
            {
                this.world = world;
                this.indicator = indicator;
            }

            public override ScriptStep Invoke(int index)
            {
                ScriptContinuation spawn = new SpawnEnemyShellStep(world, indicator, index);
                ScriptStep wait = Telnobex.Behavior.StateMachine.waitFor<World, ScriptState, GlobalEffect>(0.1);
                return new DelayedBindStep(spawn, wait);
            }
        }

        /// <summary>
        /// Terminal step for SpawnMineralFieldStep. It ends with unit and no effects.
        /// </summary>
        internal sealed class EmptyWorldMachine : ScriptStep
        {
            internal EmptyWorldMachine()
            {
            }

            public override ScriptMachine Invoke(World world)
            {
                return ScriptMachine.NewValue(null, FSharpList<GlobalEffect>.Empty);
            }
        }

        /// <summary>
        /// Continuation that adds one mineral field below the indicator.
        /// </summary>
        internal sealed class SpawnMineralFieldStep : ScriptContinuation
        {
            public World world;
            public Telnobex.Unit.Indicator indicator;
            public int index;

            internal SpawnMineralFieldStep(World world, Telnobex.Unit.Indicator indicator, int index)
            {
                this.world = world;
                this.indicator = indicator;
                this.index = index;
            }

            public override ScriptStep Invoke(FSharpUnit unit)
            {
                Vec origin = indicator.Pos;
                // Here the index offsets x instead of y: index 0 gives (-75, 350) and index 3
                // gives (75, 350), forming a horizontal row 350 below the indicator.
                Vec offset = Telnobex.Geometry.DomainTypes.vec((index - 1.5) * 50d, 350d);
                // Each field is created with the value 1000.
                Telnobex.Unit.MineralField mineral = new Telnobex.Unit.MineralField(world, origin + offset, 1000);
                world.Add(mineral);
                return new EmptyWorldMachine();
            }
        }
    }
}
