/*
 * Runs the attack-move lesson of a scripted level as a chain of state-machine steps. Each step is
 * an F# function object that builds the next machine once the previous one yields. Control runs
 * from AttackMoveBillboardStep, which posts a hint and waits, through placing a second marker with
 * a "Destroy all enemies" objective, highlighting the hotkey-A ability until a matching command
 * appears, and switching that ability to gold. It then waits until no enemy unit remains,
 * completes the objective and lands the mothership. The binder classes join each machine to its
 * continuation through SM.Detail.bind, passing on the UIFilter or unit value it yields.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Telnobex
{
    using FUnit = Microsoft.FSharp.Core.Unit;
    using IRandom = Telnobex.Common.DomainTypes.IRandom;
    using AbilityStatus = Telnobex.Common.DomainTypes.AbilityStatus;
    using Indicator = Telnobex.Unit.Indicator;
    using Billboard = Telnobex.Unit.Billboard;
    using GeometryTypes = Telnobex.Geometry.DomainTypes;
    using Vec = Telnobex.Geometry.DomainTypes.Vec;
    using UIFilter = Telnobex.DomainTypes.UIFilter;
    using AbilityInfo = Telnobex.DomainTypes.AbilityInfo;
    using IUnit = Telnobex.DomainTypes.IUnit;
    using SM = Telnobex.Behavior.StateMachine;
    using Command = System.Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec>;
    using UnitMachine = Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>;
    using FilterMachine = Telnobex.Behavior.DomainTypes.StateMachine<Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>;

    public static partial class Levels
    {
        internal sealed partial class FilterStateHolder : FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>>
        {
            /// <summary>
            /// Captured values are handed unchanged to the next step; _arg3 is the world whose
            /// Units the enemy check reads.
            /// </summary>
            public IRandom random;
            public FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete;
            public World _arg3;
            public Indicator indicator;

            internal FilterStateHolder(IRandom random, FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete, World _arg3, Indicator indicator)
            {
                this.random = random;
                this.complete = complete;
                this._arg3 = _arg3;
                this.indicator = indicator;
            }

            /// <summary>
            /// Receives the filter yielded by the gold-availability step and carries that same
            /// filter past the enemy wait into CompleteFilterStep.
            /// </summary>
            public override FSharpFunc<World, UnitMachine> Invoke(UIFilter filter)
            {
                FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> next = new CompleteFilterStep(random, complete, _arg3, indicator, filter);
                // The predicate ignores the ScriptState it is given and reads the world held here,
                // so this wait ends on the world's units rather than on script state.
                FSharpFunc<World, UnitMachine> wait = SM.waitUntil<ScriptState, World, GlobalEffect>(new NoEnemiesPredicate(_arg3));
                return new UnitStateBinder(next, wait);
            }
        }

        /// <summary>
        /// Holds the World reference itself, so each call sees the current unit list rather than a
        /// copy taken when the predicate was made.
        /// </summary>
        internal sealed class NoEnemiesPredicate : FSharpFunc<ScriptState, bool>
        {
            public World world;

            internal NoEnemiesPredicate(World world)
            {
                this.world = world;
            }

            public override bool Invoke(ScriptState state)
            {
                // True when no unit in world.Units is on the Enemy team; an empty unit list also
                // gives true, so the check passes at once.
                return !ListModule.Exists<IUnit>(new App.Spawning.ScriptClosures.UnitTeamPredicate(new App.Spawning.ScriptClosures.TeamEqualityPredicate(DomainTypes.Team.Enemy)), world.Units);
            }
        }

        internal sealed class CompleteFilterStep : FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>>
        {
            public IRandom random;
            public FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete;
            public World world;
            public Indicator indicator;
            public UIFilter filter;

            internal CompleteFilterStep(IRandom random, FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete, World world, Indicator indicator, UIFilter filter)
            {
                this.random = random;
                this.complete = complete;
                this.world = world;
                this.indicator = indicator;
                this.filter = filter;
            }

            public override FSharpFunc<World, UnitMachine> Invoke(FUnit unitVar)
            {
                // The enemies are gone: the objective is marked done and the mothership comes next.
                FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> next = new MothershipArrivalStep(random, complete, world, indicator);
                // The filter yielded by complete's machine, not the captured one, is what
                // MothershipArrivalStep receives, so any change complete makes to the filter stays
                // in force afterwards.
                return new FilterStateBinder(next, complete.Invoke(filter));
            }
        }

        internal sealed class MothershipArrivalStep : FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>>
        {
            public IRandom random;
            public FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete;
            public World world;
            public Indicator indicator;

            internal MothershipArrivalStep(IRandom random, FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete, World world, Indicator indicator)
            {
                this.random = random;
                this.complete = complete;
                this.world = world;
                this.indicator = indicator;
            }

            /// <summary>
            /// The indicator here is the second marker placed by SpawnIndicatorThenDestroyStep;
            /// with that marker at (750, 325), the mothership is placed at (750, 425).
            /// </summary>
            public override FSharpFunc<World, UnitMachine> Invoke(UIFilter filter)
            {
                // The mothership lands 100 below the marker, above the workers and fields that
                // follow, and the camera glides to it before the setup goes on.
                Telnobex.Unit.Mothership mothership = new Telnobex.Unit.Mothership(world, indicator.Pos + GeometryTypes.vec(0d, 100d));
                world.Add(mothership);
                FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> next = new MothershipSetup(random, complete, world, indicator, filter, mothership);
                // The shell-burst machine at the mothership's position runs first, and
                // BindLabelStep then hands control to MothershipSetup, which receives this
                // mothership and the current filter.
                return new BindLabelStep(next, CreateShellBurst<World, ScriptState>(mothership.Pos));
            }
        }

        /// <summary>
        /// Keeps only abilities bound to hotkey A, rebuilding each with every field unchanged
        /// except its status, which becomes Available in gold; every other ability maps to None.
        /// </summary>
        internal sealed class GoldAvailabilityMapper : FSharpFunc<AbilityInfo, FSharpOption<AbilityInfo>>
        {
            public override FSharpOption<AbilityInfo> Invoke(AbilityInfo info)
            {
                if (info.hotkey == Keys.A)
                {
                    return FSharpOption<AbilityInfo>.Some(new AbilityInfo(info.pos, info.icon, info.hotkey, info.label, info.tooltip, info.ability, info.targeting, AbilityStatus.NewAvailable(Color.Gold)));
                }
                // null is how FSharpOption represents None, so abilities without hotkey A come out
                // as None.
                return null;
            }
        }

        internal sealed class GoldAvailabilityFilter : FSharpFunc<UIFilter, UIFilter>
        {
            public override UIFilter Invoke(UIFilter filter)
            {
                // Only the ability mapper is replaced; move, camera and objectives pass through,
                // so this gold mapper takes the place of the highlight mapper set earlier.
                return new UIFilter(filter.move, filter.camera, new GoldAvailabilityMapper(), filter.objectives);
            }
        }

        internal sealed partial class FilterStateBinder : FSharpFunc<World, UnitMachine>
        {
            public FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> func;
            public FSharpFunc<World, FilterMachine> @this;
            internal FilterStateBinder(FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> func, FSharpFunc<World, FilterMachine> @this) { this.func = func; this.@this = @this; }

            public override UnitMachine Invoke(World config)
            {
                // bind runs the filter machine built from config and, once it yields a UIFilter,
                // builds the next machine by calling func with that filter and config.
                return SM.Detail.bind<UIFilter, World, FUnit, ScriptState, GlobalEffect>(func, this.@this, config);
            }
        }

        internal sealed class FilterStepFactory : FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>>
        {
            public IRandom random;
            public FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete;
            public World world;
            public Indicator indicator;
            public UIFilter filter;

            internal FilterStepFactory(IRandom random, FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete, World world, Indicator indicator, UIFilter filter)
            {
                this.random = random;
                this.complete = complete;
                this.world = world;
                this.indicator = indicator;
                this.filter = filter;
            }

            /// <summary>
            /// Runs after the command wait ends and switches the ability from highlighted to gold
            /// before handing over to the enemy wait.
            /// </summary>
            public override FSharpFunc<World, UnitMachine> Invoke(FUnit unitVar)
            {
                FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> next = new FilterStateHolder(random, complete, world, indicator);
                // The gold mapper is applied to the filter captured at the highlight step, which
                // already carries the objective; the filter this machine yields goes to
                // FilterStateHolder.
                FSharpFunc<World, FilterMachine> apply = WrapUiFilter<UIFilter, World, ScriptState>(new GoldAvailabilityFilter()).Invoke(filter);
                return new FilterStateBinder(next, apply);
            }
        }

        internal sealed class IsAttackCommandPredicate : FSharpFunc<Command, bool>
        {
            public override bool Invoke(Command command)
            {
                // Tag 7 selects one case of the Ability union; a command holding any other case
                // fails this test.
                return command.Item2.Tag == 7;
            }
        }

        internal sealed class HasMatchingCommand : FSharpFunc<ScriptState, bool>
        {
            public override bool Invoke(ScriptState ctx)
            {
                FSharpList<Command> commands = ctx.commands;
                // Exists over an empty command list is false, so the wait holds until at least one
                // matching command appears in the script state's commands.
                return SeqModule.Exists<Command>(new IsAttackCommandPredicate(), commands);
            }
        }

        internal sealed partial class UnitStateBinder : FSharpFunc<World, UnitMachine>
        {
            public FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> func;
            public FSharpFunc<World, UnitMachine> @this;
            internal UnitStateBinder(FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> func, FSharpFunc<World, UnitMachine> @this) { this.func = func; this.@this = @this; }

            public override UnitMachine Invoke(World config)
            {
                // Same joining as FilterStateBinder, except the first machine yields a unit value,
                // so func receives no filter and relies on the one it captured.
                return SM.Detail.bind<FUnit, World, FUnit, ScriptState, GlobalEffect>(func, this.@this, config);
            }
        }

        internal sealed class HighlightFilterStep : FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>>
        {
            public IRandom random;
            public FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete;
            public World world;
            public Indicator indicator;

            internal HighlightFilterStep(IRandom random, FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete, World world, Indicator indicator)
            {
                this.random = random;
                this.complete = complete;
                this.world = world;
                this.indicator = indicator;
            }

            public override FSharpFunc<World, UnitMachine> Invoke(UIFilter filter)
            {
                FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> next = new FilterStepFactory(random, complete, world, indicator, filter);
                // This wait depends only on the commands in ScriptState, not on world units; the
                // filter captured for the next step is the highlighted one.
                FSharpFunc<World, UnitMachine> wait = SM.waitUntil<ScriptState, World, GlobalEffect>(new HasMatchingCommand());
                return new UnitStateBinder(next, wait);
            }
        }

        internal sealed class HighlightAbilityMapper : FSharpFunc<AbilityInfo, FSharpOption<AbilityInfo>>
        {
            public override FSharpOption<AbilityInfo> Invoke(AbilityInfo info)
            {
                if (info.hotkey == Keys.A)
                {
                    // Same rebuild as the gold mapper except for the status, so only the A ability
                    // is shown, and shown as Highlighted.
                    return FSharpOption<AbilityInfo>.Some(new AbilityInfo(info.pos, info.icon, info.hotkey, info.label, info.tooltip, info.ability, info.targeting, AbilityStatus.Highlighted));
                }
                return null;
            }
        }

        internal sealed class HighlightFilterMapper : FSharpFunc<UIFilter, UIFilter>
        {
            public override UIFilter Invoke(UIFilter filter)
            {
                // Like GoldAvailabilityFilter, only the ability mapper changes, which leaves the
                // objective set in the previous step in place.
                return new UIFilter(filter.move, filter.camera, new HighlightAbilityMapper(), filter.objectives);
            }
        }

        internal sealed partial class HighlightFilterStateBinder : FSharpFunc<World, UnitMachine>
        {
            public FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> func;
            public FSharpFunc<World, FilterMachine> @this;
            internal HighlightFilterStateBinder(FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> func, FSharpFunc<World, FilterMachine> @this) { this.func = func; this.@this = @this; }

            public override UnitMachine Invoke(World config)
            {
                // Links the highlight machine to HighlightFilterStep, which receives the filter
                // that machine yields.
                return SM.Detail.bind<UIFilter, World, FUnit, ScriptState, GlobalEffect>(func, this.@this, config);
            }
        }

        internal sealed class SpawnIndicatorFilterStep : FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>>
        {
            public IRandom random;
            public FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete;
            public World world;
            public Indicator indicator;

            internal SpawnIndicatorFilterStep(IRandom random, FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete, World world, Indicator indicator)
            {
                this.random = random;
                this.complete = complete;
                this.world = world;
                this.indicator = indicator;
            }

            public override FSharpFunc<World, UnitMachine> Invoke(UIFilter filter)
            {
                FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> next = new HighlightFilterStep(random, complete, world, indicator);
                // The highlight mapper is applied to the filter that already holds the "Destroy
                // all enemies" objective, so both take effect together.
                FSharpFunc<World, FilterMachine> apply = WrapUiFilter<UIFilter, World, ScriptState>(new HighlightFilterMapper()).Invoke(filter);
                return new HighlightFilterStateBinder(next, apply);
            }
        }

        internal sealed partial class SpawnIndicatorStateBinder : FSharpFunc<World, UnitMachine>
        {
            public FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> func;
            public FSharpFunc<World, FilterMachine> @this;
            internal SpawnIndicatorStateBinder(FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> func, FSharpFunc<World, FilterMachine> @this) { this.func = func; this.@this = @this; }

            public override UnitMachine Invoke(World config)
            {
                // Links the objective machine to SpawnIndicatorFilterStep, which receives the
                // filter with the objective added.
                return SM.Detail.bind<UIFilter, World, FUnit, ScriptState, GlobalEffect>(func, this.@this, config);
            }
        }

        internal sealed class SpawnIndicatorThenDestroyStep : FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>>
        {
            public IRandom random;
            public FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete;
            public World world;
            public Indicator indicator;
            public UIFilter filter;

            internal SpawnIndicatorThenDestroyStep(IRandom random, FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete, World world, Indicator indicator, UIFilter filter)
            {
                this.random = random;
                this.complete = complete;
                this.world = world;
                this.indicator = indicator;
                this.filter = filter;
            }

            /// <summary>
            /// Places the second marker and sets the objective in one step, right after the timed
            /// wait ends.
            /// </summary>
            public override FSharpFunc<World, UnitMachine> Invoke(FUnit unitVar)
            {
                Vec position = indicator.Pos;
                Vec offset = GeometryTypes.vec(550d, 25d);
                // With the first marker at (200, 300), the new marker lands at (750, 325); this
                // marker, not the first, is passed on, so all later placements are relative to it.
                Indicator spawned = new Indicator(world, position + offset);
                world.Add(spawned);
                FSharpFunc<UIFilter, FSharpFunc<World, UnitMachine>> next = new SpawnIndicatorFilterStep(random, complete, world, spawned);
                // The objective text is added to the filter captured at the billboard step; the
                // resulting filter flows on through the highlight, gold and completion steps.
                FSharpFunc<World, FilterMachine> objective = CreateObjectiveFilter<World, ScriptState>("Destroy all enemies").Invoke(filter);
                return new SpawnIndicatorStateBinder(next, objective);
            }
        }

        internal sealed partial class DelayedUnitStateBinder : FSharpFunc<World, UnitMachine>
        {
            public FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> func;
            public FSharpFunc<World, UnitMachine> @this;
            internal DelayedUnitStateBinder(FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> func, FSharpFunc<World, UnitMachine> @this) { this.func = func; this.@this = @this; }

            public override UnitMachine Invoke(World config)
            {
                // Joins the timed wait to SpawnIndicatorThenDestroyStep, which ignores the wait's
                // unit result and uses its captured filter.
                return SM.Detail.bind<FUnit, World, FUnit, ScriptState, GlobalEffect>(func, this.@this, config);
            }
        }

        internal sealed class AttackMoveBillboardStep : FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>>
        {
            public IRandom random;
            public FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete;
            public World world;
            public Indicator indicator;
            public UIFilter filter;

            internal AttackMoveBillboardStep(IRandom random, FSharpFunc<UIFilter, FSharpFunc<World, FilterMachine>> complete, World world, Indicator indicator, UIFilter filter)
            {
                this.random = random;
                this.complete = complete;
                this.world = world;
                this.indicator = indicator;
                this.filter = filter;
            }

            /// <summary>
            /// First step of the chain: it adds the hint billboard, then waits before the marker
            /// and objective appear.
            /// </summary>
            public override FSharpFunc<World, UnitMachine> Invoke(FUnit unitVar)
            {
                Vec position = indicator.Pos;
                Vec offset = GeometryTypes.vec(500d, 0d);
                // With the first marker at (200, 300), the billboard stands at (700, 300), 50
                // short of the later second marker in x and 25 off it in y.
                Billboard billboard = new Billboard(world, position + offset, "A, click - Attack-move");
                world.Add(billboard);
                FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> next = new SpawnIndicatorThenDestroyStep(random, complete, world, indicator, filter);
                // A timed wait of 1 in the state machine's own units separates the billboard from
                // the second marker and the objective.
                FSharpFunc<World, UnitMachine> wait = SM.waitFor<World, ScriptState, GlobalEffect>(1d);
                return new DelayedUnitStateBinder(next, wait);
            }
        }

        /// <summary>
        /// Entry to the chain: func is only stored here, so creating this object adds nothing to
        /// the world.
        /// </summary>
        internal sealed class CombineWithContinuation : FSharpFunc<World, UnitMachine>
        {
            public FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> func;

            internal CombineWithContinuation(FSharpFunc<FUnit, FSharpFunc<World, UnitMachine>> func)
            {
                this.func = func;
            }

            public override UnitMachine Invoke(World config)
            {
                // delay hands func and the World to the state machine, so the billboard and later
                // units are created only when this is invoked with a config.
                return SM.Detail.delay<World, FUnit, ScriptState, GlobalEffect>(func, config);
            }
        }
    }
}
