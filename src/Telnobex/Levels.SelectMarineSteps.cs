/*
 * Builds a one-marine tutorial level and the script that drives it, as F# function objects that
 * yield StateMachine values over ScriptState carrying GlobalEffect lists. CreateLevelWorld makes
 * the world and hands it a script rooted at MarineScenarioStep. That step feeds the world into
 * SpawnMarineStep, which adds a friendly marine, emits a "Select the Marine" UI filter, and then
 * waits until the human player's selection holds that marine. After that wait, FilterRefState runs
 * the `complete` filter update and passes its result on to the move step. The generic steps near
 * the end build filter updates that emit SetUIFilter and also return the new filter.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Telnobex.Behavior;
using static Telnobex.Behavior.DomainTypes;

namespace Telnobex {
  public static partial class Levels {

    internal sealed partial class FilterRefState : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> {
      /// <summary>
      /// Called with unit once the selection wait in WaitForMinionSelectionStep finishes, through
      /// the bind in BindStateStep. It reuses the random, pos, complete, world, minion and filter
      /// values that WaitForMinionSelectionStep passes in.
      /// </summary>
      public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> moveStep = new MoveMarineTutorialStep(random, pos, complete, world, minion);
        // filter.contents is read here, at invoke time, not when the shared cell is created. The
        // UIFilter machine this yields is produced by `complete`, which CreateLevelWorld builds
        // from WrapUiFilter.
        FSharpFunc<World, StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> completeStep = complete.Invoke(filter.contents);
        // The UIFilter that completeStep yields is what moveStep takes as its argument, so the
        // filter update runs before the move step begins.
        return new BindMoveTutorialStep(moveStep, completeStep);
      }
    }

    /// <summary>
    /// Condition polled by StateMachine.waitUntil. It ignores the ScriptState and looks up the
    /// human player's selection again on each call, so its answer follows live selection changes.
    /// </summary>
    internal sealed class MinionInSelectionPredicate : FSharpFunc<ScriptState, bool> {
      public World world;
      public DomainTypes.IUnit minion;

      internal MinionInSelectionPredicate(World world, DomainTypes.IUnit minion) {
        this.world = world;
        this.minion = minion;
      }

      public override bool Invoke(ScriptState state) {
        HumanPlayer player = world.HumanPlayer;
        FSharpList<DomainTypes.IUnit> selection = player.self.selection.unitList;
        // True only while this exact minion appears in the selection list. Selecting other units
        // alongside it still counts, but an empty selection gives false.
        return ListContains<DomainTypes.IUnit>(minion, selection);
      }
    }

    internal sealed partial class BindStateStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
      public FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this;
      internal BindStateStep(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config) {
        // The unit result of `this` is passed to `func`, and the World config is handed to both
        // sides.
        return StateMachine.Detail.bind<Microsoft.FSharp.Core.Unit, World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// The second half of the spawn script. It holds everything FilterRefState needs later,
    /// including the filter cell that is shared with SpawnMarineStep.
    /// </summary>
    internal sealed class WaitForMinionSelectionStep : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> {
      public Telnobex.Common.DomainTypes.IRandom random;
      public Telnobex.Geometry.DomainTypes.Vec pos;
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;
      public World world;
      public DomainTypes.IUnit minion;
      public FSharpRef<DomainTypes.UIFilter> filter;

      internal WaitForMinionSelectionStep(Telnobex.Common.DomainTypes.IRandom random, Telnobex.Geometry.DomainTypes.Vec pos, FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete, World world, DomainTypes.IUnit minion, FSharpRef<DomainTypes.UIFilter> filter) {
        this.random = random;
        this.pos = pos;
        this.complete = complete;
        this.world = world;
        this.minion = minion;
        this.filter = filter;
      }

      public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> next = new FilterRefState(random, pos, complete, world, minion, filter);
        // The predicate captures the same world and minion that SpawnMarineStep just created, so
        // the wait ends only for that marine.
        FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> wait = StateMachine.waitUntil<ScriptState, World, GlobalEffect>(new MinionInSelectionPredicate(world, minion));
        // The wait comes first, and `next` (FilterRefState) runs only after the predicate has
        // held.
        return new BindStateStep(next, wait);
      }
    }

    /// <summary>
    /// Wraps the selection-wait function so that StateMachine.Detail.delay gets the unit-taking
    /// function and the world. This matches the shape combine expects as its second argument.
    /// </summary>
    internal sealed class DelayedSelectionWaitStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;

      internal DelayedSelectionWaitStep(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func) {
        this.func = func;
      }

      public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config) {
        return StateMachine.Detail.delay<World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, config);
      }
    }

    /// <summary>
    /// Takes the World twice: the first argument is the world value that ReturnWorldState yields
    /// through the bind, and the second is the config the returned machine later runs with.
    /// </summary>
    internal sealed class SpawnMarineStep : FSharpFunc<World, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> {
      public Telnobex.Common.DomainTypes.IRandom random;
      public Telnobex.Geometry.DomainTypes.Vec pos;
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;

      internal SpawnMarineStep(Telnobex.Common.DomainTypes.IRandom random, Telnobex.Geometry.DomainTypes.Vec pos, FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete) {
        this.random = random;
        this.pos = pos;
        this.complete = complete;
      }

      public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(World world) {
        // The marine is placed at the shared pos on the friendly team. The same object is later
        // stored as `minion` and compared by the selection predicate.
        var shell = new Telnobex.Unit.Marine.Shell(world, pos, DomainTypes.Team.Friendly);
        world.Add(shell);
        DomainTypes.IUnit minion = shell;

        // In the field order that ObjectiveFilter copies, this filter sets move to true, camera to
        // false, abilityProcessor to a NullAbilityFilter and a single objective "Select the
        // Marine" with its flag false. It sits in an FSharpRef because FilterRefState reads the
        // same cell later.
        FSharpRef<DomainTypes.UIFilter> filter = new FSharpRef<DomainTypes.UIFilter>(new DomainTypes.UIFilter(true,false,new NullAbilityFilter(),ListModule.OfArray(new System.Tuple<bool, string>[]{new System.Tuple<bool, string>(false, "Select the Marine")})));

        // The effect carries the filter value as it is at this moment. A later write to the cell
        // would not change an effect already built.
        GlobalEffect setFilter = GlobalEffect.NewSetUIFilter(filter.contents);
        SingleEffectMachine emit = new SingleEffectMachine(setFilter);
        FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> wait = new WaitForMinionSelectionStep(random, pos, complete, world, minion, filter);
        // combine emits the SetUIFilter effect first and then continues with the delayed selection
        // wait. The player therefore sees the objective before the wait starts.
        return StateMachine.Detail.combine<World, ScriptState, GlobalEffect, Microsoft.FSharp.Core.Unit>(emit, new DelayedSelectionWaitStep(wait));
      }
    }

    /// <summary>
    /// Yields the config World itself as the value, with no effects. BindSpawnMarineStep uses this
    /// to pass the running world into SpawnMarineStep.
    /// </summary>
    internal sealed class ReturnWorldState : FSharpFunc<World, StateMachine<World, ScriptState, GlobalEffect>> {
      internal ReturnWorldState() {
      }

      public override StateMachine<World, ScriptState, GlobalEffect> Invoke(World config) {
        return StateMachine<World, ScriptState, GlobalEffect>.NewValue(config, FSharpList<GlobalEffect>.Empty);
      }
    }

    internal sealed partial class BindSpawnMarineStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      public FSharpFunc<World, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
      public FSharpFunc<World, StateMachine<World, ScriptState, GlobalEffect>> @this;
      internal BindSpawnMarineStep(FSharpFunc<World, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, StateMachine<World, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config) {
        // bind runs `this` (ReturnWorldState) to get the World value and then applies `func`
        // (SpawnMarineStep) to it, giving the unit-returning spawn machine.
        return StateMachine.Detail.bind<World, World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Root of the level script. Each Invoke with unit builds a new ReturnWorldState and
    /// SpawnMarineStep pair from the captured random, pos and complete.
    /// </summary>
    internal sealed class MarineScenarioStep : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> {
      public Telnobex.Common.DomainTypes.IRandom random;
      public Telnobex.Geometry.DomainTypes.Vec pos;
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;

      internal MarineScenarioStep(Telnobex.Common.DomainTypes.IRandom random, Telnobex.Geometry.DomainTypes.Vec pos, FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete) {
        this.random = random;
        this.pos = pos;
        this.complete = complete;
      }

      public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        FSharpFunc<World, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> spawn = new SpawnMarineStep(random, pos, complete);
        FSharpFunc<World, StateMachine<World, ScriptState, GlobalEffect>> current = new ReturnWorldState();
        return new BindSpawnMarineStep(spawn, current);
      }
    }

    /// <summary>
    /// The script wrapper handed to the World constructor. It passes the unit-taking script
    /// function and the running World to StateMachine.Detail.delay.
    /// </summary>
    internal sealed class DelayWorldStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;

      internal DelayWorldStep(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func) {
        this.func = func;
      }

      public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config) {
        return StateMachine.Detail.delay<World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, config);
      }
    }

    /// <summary>
    /// Level factory taking a resource manager and a random source. It returns a fully wired World
    /// whose script and camera both use the same spawn position.
    /// </summary>
    internal sealed class CreateLevelWorld : OptimizedClosures.FSharpFunc<Telnobex.Presentation.DomainTypes.IResourceManager, Telnobex.Common.DomainTypes.IRandom, World> {
      internal CreateLevelWorld() {
      }

      public override World Invoke(Telnobex.Presentation.DomainTypes.IResourceManager resourceManager, Telnobex.Common.DomainTypes.IRandom random) {
        // Starts from an empty 100 by 100 tile map built with the given random source. The meaning
        // of the trailing true is not given here.
        DomainTypes.WorldMap worldMap = Telnobex.Environment.WorldMap.emptyFromSize(new Telnobex.Common.DomainTypes.VecI(100, 100), random, true);
        // Rebuilds the map record with every field copied except the fifth, which becomes vec(50 *
        // 20, 50 * 20), i.e. (1000, 1000). The arguments must stay in the constructor's field
        // order, or values would land in the wrong fields.
        var worldMap2 = new DomainTypes.WorldMap(worldMap.tiles, worldMap.model, worldMap.shadows, worldMap.edges, Telnobex.Geometry.DomainTypes.vec(50 * 20, 50 * 20), worldMap.enemySpawnPoints, worldMap.grid, worldMap.moreDoodads, worldMap.doodads, worldMap.modifiedAt);
        // pos is Vec.xy(20 * 20), i.e. 400. It is both where the marine spawns and the base of the
        // camera position below.
        Telnobex.Geometry.DomainTypes.Vec pos = Telnobex.Geometry.Vec.xy(20 * 20);

        // `complete` turns a UIFilter into a machine that yields a UIFilter. FilterRefState
        // applies it to the shared filter once the marine is selected.
        FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete = WrapUiFilter<DomainTypes.UIFilter, World, ScriptState>(new UIFilterUpdater());

        FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> script = new MarineScenarioStep(random, pos, complete);
        // The World receives the script wrapped in DelayWorldStep together with the modified map.
        World world = new World(resourceManager, worldMap2, new DelayWorldStep(script));

        HumanPlayer player = world.HumanPlayer;
        Telnobex.Presentation.DomainTypes.Camera camera = world.HumanPlayer.self.camera;
        Telnobex.Geometry.DomainTypes.Vec offset = Telnobex.Geometry.DomainTypes.vec(0, 100);
        // Only the camera position changes: it becomes pos plus (0, 100), 100 units along y from
        // the spawn point. The three scale values are copied from the existing camera unchanged.
        player.Camera = new Telnobex.Presentation.DomainTypes.Camera(pos + offset, camera.viewScale, camera.viewTargetScale, camera.viewOldScale);
        return world;
      }
    }

    /// <summary>
    /// Yields unit together with exactly one effect. null is the .NET form of the F# unit value.
    /// </summary>
    internal sealed class EffectOnlyStep<TConfig, TState> : FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect>> {
      public GlobalEffect item;

      internal EffectOnlyStep(GlobalEffect item) {
        this.item = item;
      }

      public override StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect> Invoke(TConfig _config) {
        return StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect>.NewValue(null, ListModule.OfArray(new GlobalEffect[] { item }));
      }
    }

    /// <summary>
    /// Yields the stored filter with no effects and ignores both the unit and the config.
    /// ApplyFilterStep uses it as the tail after its SetUIFilter effect.
    /// </summary>
    internal sealed class FilterStateStep<TConfig, TState> : OptimizedClosures.FSharpFunc<Microsoft.FSharp.Core.Unit, TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>> {
      public DomainTypes.UIFilter filter;

      internal FilterStateStep(DomainTypes.UIFilter filter) {
        this.filter = filter;
      }

      public override StateMachine<DomainTypes.UIFilter, TState, GlobalEffect> Invoke(Microsoft.FSharp.Core.Unit unitVar, TConfig config) {
        return StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>.NewValue(filter, FSharpList<GlobalEffect>.Empty);
      }
    }

    /// <summary>
    /// Delays a filter-yielding function over any config type. This gives combine the second
    /// argument it needs inside ApplyFilterStep.
    /// </summary>
    internal sealed class DelayFilterStep<TConfig, TState> : FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>> {
      public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> func;

      internal DelayFilterStep(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> func) {
        this.func = func;
      }

      public override StateMachine<DomainTypes.UIFilter, TState, GlobalEffect> Invoke(TConfig config) {
        return StateMachine.Detail.delay<TConfig, DomainTypes.UIFilter, TState, GlobalEffect>(func, config);
      }
    }

    /// <summary>
    /// One filter update step. It applies proc to the input once, then emits the result as a
    /// SetUIFilter effect and also returns it as the machine's value.
    /// </summary>
    internal sealed class ApplyFilterStep<TConfig, TState, TInput> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> {
      public FSharpFunc<TInput, DomainTypes.UIFilter> proc;
      public TInput filter;

      internal ApplyFilterStep(FSharpFunc<TInput, DomainTypes.UIFilter> proc, TInput filter) {
        this.proc = proc;
        this.filter = filter;
      }

      public override FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        // proc runs when this step is invoked, so the result reflects the input captured at
        // construction, not any later value.
        DomainTypes.UIFilter updated = proc.Invoke(filter);
        GlobalEffect setFilter = GlobalEffect.NewSetUIFilter(updated);
        EffectOnlyStep<TConfig, TState> emit = new EffectOnlyStep<TConfig, TState>(setFilter);
        FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> result = new FilterStateStep<TConfig, TState>(updated);
        // The effect is emitted before the value is yielded. Callers that bind on the result
        // therefore run after the UI already holds the updated filter.
        return StateMachine.Detail.combine<TConfig, TState, GlobalEffect, DomainTypes.UIFilter>(emit, new DelayFilterStep<TConfig, TState>(result));
      }
    }

    /// <summary>
    /// Same delay wrapper as DelayFilterStep. ApplyFilterProcessor uses this one to wrap a whole
    /// ApplyFilterStep.
    /// </summary>
    internal sealed class DelayFilterChainStep<TConfig, TState> : FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>> {
      public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> func;

      internal DelayFilterChainStep(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> func) {
        this.func = func;
      }

      public override StateMachine<DomainTypes.UIFilter, TState, GlobalEffect> Invoke(TConfig config) {
        return StateMachine.Detail.delay<TConfig, DomainTypes.UIFilter, TState, GlobalEffect>(func, config);
      }
    }

    /// <summary>
    /// Adapts a plain UIFilter transform into a function from an input to a filter-updating
    /// machine. It builds a new ApplyFilterStep for each input.
    /// </summary>
    internal sealed class ApplyFilterProcessor<TInput, TConfig, TState> : FSharpFunc<TInput, FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> {
      public FSharpFunc<TInput, DomainTypes.UIFilter> proc;

      internal ApplyFilterProcessor(FSharpFunc<TInput, DomainTypes.UIFilter> proc) {
        this.proc = proc;
      }

      public override FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>> Invoke(TInput filter) {
        FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> apply = new ApplyFilterStep<TConfig, TState, TInput>(proc, filter);
        return new DelayFilterChainStep<TConfig, TState>(apply);
      }
    }

    internal sealed partial class ObjectiveFilter : FSharpFunc<DomainTypes.UIFilter, DomainTypes.UIFilter> {
      /// <summary>
      /// Objective text appended by Invoke. No check is made, so the same text can be added more
      /// than once.
      /// </summary>
      public string objective;

      internal ObjectiveFilter(string objective) {
        this.objective = objective;
      }

      /// <summary>
      /// Copies move, camera and abilityProcessor unchanged and appends one objective with its flag
      /// false, as the objective at spawn also has. For example, [(false, "Select the Marine")]
      /// with objective "X" becomes [(false, "Select the Marine"), (false, "X")]. The input
      /// filter's list is left as it was.
      /// </summary>
      public override DomainTypes.UIFilter Invoke(DomainTypes.UIFilter filter) =>
        new DomainTypes.UIFilter(filter.move, filter.camera, filter.abilityProcessor, ListModule.Append(filter.objectives, ListModule.Singleton(new System.Tuple<bool, string>(false, objective))));
    }

    /// <summary>
    /// Yields unit with one effect, like EffectOnlyStep, but only for state types that implement
    /// IWithDt.
    /// </summary>
    internal sealed class EffectStep<TConfig, TState> : FSharpFunc<TConfig, StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect>> where TState : IWithDt {
      public GlobalEffect item;

      internal EffectStep(GlobalEffect item) {
        this.item = item;
      }

      public override StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect> Invoke(TConfig _config) {
        return StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect>.NewValue(null, ListModule.OfArray(new GlobalEffect[] { item }));
      }
    }

    internal sealed class LerpCameraDoneStep<TConfig, TState> : OptimizedClosures.FSharpFunc<Microsoft.FSharp.Core.Unit, TConfig, StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect>> where TState : IWithDt {
      internal LerpCameraDoneStep() {
      }

      /// <summary>
      /// Ends a machine with unit and no effects, ignoring both the unit and the config arguments.
      /// </summary>
      public override StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect> Invoke(Microsoft.FSharp.Core.Unit unitVar, TConfig config) {
        return StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect>.NewValue(null, FSharpList<GlobalEffect>.Empty);
      }
    }
  }
}
