/*
 * Builds the script step that prompts the player to select the mothership and build four extra
 * marines, as a chain of serializable F# closures over Behavior state machines. Each Invoke
 * constructs the next closure and hands it to Detail.bind or Detail.combine, together with a
 * machine such as a mineral check, a one-second wait or a UI-filter change. MineMineralsFollowUp
 * is the outermost of these, and SetMarineFilter is the last. A UIFilter value is passed from step
 * to step as an argument. CountMarinesStep stores that filter in an FSharpRef cell, which
 * BuildMarinesFilterStep and SetMarineFilter share. The world and indicator references are copied
 * into each closure that needs them.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Telnobex.Behavior;
using Telnobex.Geometry;
using Telnobex.Unit;
using Telnobex.Common;
using FSharpPlus.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using FSharpUnit = Microsoft.FSharp.Core.Unit;

namespace Telnobex
{
  public static partial class Levels
  {
    /// <summary>
    /// Wraps a unit-taking continuation as a function of World. Invoke forwards the continuation
    /// and the config to Detail.delay. SetMarineFilter uses it to attach WaitBeforeVictoryStep
    /// after its push effect.
    /// </summary>
    [Serializable]
    internal sealed class DelayedScript
      : FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>
    {
      /// <summary>
      /// The continuation given to Detail.delay on each Invoke; the constructor only stores it and
      /// never calls it.
      /// </summary>
      public FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func;

      internal DelayedScript(
        FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func)
      {
        this.func = func;
      }

      public override Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect> Invoke(World config)
      {
        return Behavior.StateMachine.Detail.delay<World, FSharpUnit, ScriptState, GlobalEffect>(func, config);
      }
    }

    /// <summary>
    /// Final step of the marine count. It reads the shared filter cell, marks its last objective as
    /// done with the [4/4] text, emits that filter as a SetUIFilter effect and then continues with
    /// WaitBeforeVictoryStep through Detail.combine.
    /// </summary>
    [Serializable]
    internal sealed class SetMarineFilter
      : FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>>
    {
      /// <summary>
      /// Ref cell created by CountMarinesStep and also handed to BuildMarinesFilterStep. The value
      /// read here is whatever the cell holds when Invoke runs, which is not necessarily the filter
      /// CountMarinesStep first received.
      /// </summary>
      public FSharpRef<DomainTypes.UIFilter> filter;

      internal SetMarineFilter(FSharpRef<DomainTypes.UIFilter> filter)
      {
        this.filter = filter;
      }

      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> Invoke(FSharpUnit unitVar)
      {
        // move, camera and abilityProcessor are taken from this snapshot and carried into the new
        // filter unchanged.
        DomainTypes.UIFilter current = filter.contents;
        bool move = current.move;
        bool camera = current.camera;
        FSharpFunc<DomainTypes.AbilityInfo, FSharpOption<DomainTypes.AbilityInfo>> abilityProcessor = current.abilityProcessor;
        FSharpList<Tuple<bool, string>> objectives = filter.contents.objectives;

        // every objective but the last one, in the original order
        FSharpList<Tuple<bool, string>> earlier =
          ListModule.Reverse(ListModule.Tail(ListModule.Reverse(objectives)));

        // The last objective is replaced, not appended: objectives [a; b] become [a; (true, "Build
        // extra marines [4/4]")], so the list keeps its length of two. The objectives list must be
        // non-empty, because ListModule.Tail throws on the reversed empty list before this point.
        var result = new DomainTypes.UIFilter(
          move,
          camera,
          abilityProcessor,
          ListModule.Append(
            earlier,
            FSharpList<Tuple<bool, string>>.Cons(
              Tuple.Create(true, "Build extra marines [4/4]"),
              FSharpList<Tuple<bool, string>>.Empty)));

        // The new filter is only published as a GlobalEffect; the ref cell itself is not updated
        // here.
        GlobalEffect set = GlobalEffect.NewSetUIFilter(result);
        var push = new PushEffectStep(set);
        FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> done =
          new WaitBeforeVictoryStep();
        // combine receives the push step first and the wrapped WaitBeforeVictoryStep second. The
        // DelayedScript wrapper keeps WaitBeforeVictoryStep from being invoked while this machine
        // is being assembled.
        return Behavior.StateMachine.Detail.combine<World, ScriptState, GlobalEffect, FSharpUnit>(push, new DelayedScript(done));
      }
    }

    /// <summary>
    /// Same forwarding as DelayedScript: Invoke passes the stored continuation and the config to
    /// Detail.delay. CountMarinesStep uses it to wrap SetMarineFilter.
    /// </summary>
    [Serializable]
    internal sealed class DelayedSetMarineFilter
      : FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>
    {
      public FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func;

      internal DelayedSetMarineFilter(
        FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func)
      {
        this.func = func;
      }

      public override Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect> Invoke(World config)
      {
        return Behavior.StateMachine.Detail.delay<World, FSharpUnit, ScriptState, GlobalEffect>(func, config);
      }
    }

    /// <summary>
    /// Takes the UI filter produced by the objective prompt and builds the wait-for-marines
    /// machine. That machine is a FilterCombinedStep gated by CountUnitsCondition, combined with
    /// the deferred SetMarineFilter.
    /// </summary>
    [Serializable]
    internal sealed class CountMarinesStep
      : FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>>
    {
      public World world;

      internal CountMarinesStep(World world)
      {
        this.world = world;
      }

      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> Invoke(DomainTypes.UIFilter uiFilter)
      {
        // BuildMarinesFilterStep and SetMarineFilter share this one cell, so both see the same
        // current filter instead of separate copies of uiFilter.
        var filter = new FSharpRef<DomainTypes.UIFilter>(uiFilter);
        // The baseline is counted once, when Invoke runs, by enumerating FilterSpawners with a
        // null second argument. Both the condition and the filter step get this same snapshot, so
        // later changes to the unit set do not alter it; three matching units at this moment give
        // a count of 3.
        int count = SeqModule.Length<DomainTypes.IUnit>(Levels.FilterSpawners(world, null));
        FSharpFunc<FSharpUnit, bool> condition = new CountUnitsCondition(world, count);
        FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> build =
          new BuildMarinesFilterStep(world, filter, count);
        FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> delayed =
          new DelayedFilterAction(build);
        // FilterCombinedStep pairs the count condition with the delayed filter action and becomes
        // the first argument to combine below.
        var step = new FilterCombinedStep(condition, delayed);
        FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> complete =
          new SetMarineFilter(filter);
        // Completion is wrapped in DelayedSetMarineFilter, so SetMarineFilter reads the ref cell when it
        // runs, not when this machine is built.
        return Behavior.StateMachine.Detail.combine<World, ScriptState, GlobalEffect, FSharpUnit>(step, new DelayedSetMarineFilter(complete));
      }
    }

    [Serializable]
    internal sealed partial class BindFilterStep
      : FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>
    {
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func;

      /// <summary>
      /// The objective-prompt machine from CreateObjectiveFilter; its result type, UIFilter,
      /// matches func's argument.
      /// </summary>
      public FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this;
      internal BindFilterStep(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect> Invoke(World config)
      {
        return Behavior.StateMachine.Detail.bind<DomainTypes.UIFilter, World, FSharpUnit, ScriptState, GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Sets the objective text to the 0/4 prompt through CreateObjectiveFilter and binds the
    /// resulting UIFilter into CountMarinesStep.
    /// </summary>
    [Serializable]
    internal sealed class ShowMarinesPrompt
      : FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>>
    {
      public World world;

      internal ShowMarinesPrompt(World world)
      {
        this.world = world;
      }

      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> Invoke(DomainTypes.UIFilter uiFilter)
      {
        FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> next =
          new CountMarinesStep(world);
        // CreateObjectiveFilter is applied first to the caption and then to the incoming filter.
        // This gives a machine typed to yield the filter that CountMarinesStep takes.
        FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> setFilter =
          Levels.CreateObjectiveFilter<World, ScriptState>("Build extra 4 marines (0/4)").Invoke(uiFilter);
        return new BindFilterStep(next, setFilter);
      }
    }

    /// <summary>
    /// Ability processor installed by AbilityHighlightFilter. An ability bound to the Q key comes
    /// back as a copy whose status is Available with a gold color, and every other ability comes
    /// back as None.
    /// </summary>
    [Serializable]
    internal sealed class QKeyHighlighter
      : FSharpFunc<DomainTypes.AbilityInfo, FSharpOption<DomainTypes.AbilityInfo>>
    {
      internal QKeyHighlighter()
      {
      }

      public override FSharpOption<DomainTypes.AbilityInfo> Invoke(DomainTypes.AbilityInfo info)
      {
        if (info.hotkey == Keys.Q)
        {
          // Every other field is copied in constructor order and only the status is replaced. The
          // Q ability therefore keeps its position, icon, label, tooltip, ability and targeting.
          return FSharpOption<DomainTypes.AbilityInfo>.Some(
            new DomainTypes.AbilityInfo(
              info.pos, info.icon, info.hotkey,
              info.label, info.tooltip,
              info.ability, info.targeting,
              Common.DomainTypes.AbilityStatus.NewAvailable(Color.Gold)));
        }
        // For FSharpOption, null represents None, so abilities not bound to Q get None from this
        // processor.
        return null;
      }
    }

    /// <summary>
    /// Rewrites a UIFilter by keeping move, camera and objectives and replacing only the ability
    /// processor with a new QKeyHighlighter.
    /// </summary>
    [Serializable]
    internal sealed class AbilityHighlightFilter
      : FSharpFunc<DomainTypes.UIFilter, DomainTypes.UIFilter>
    {
      internal AbilityHighlightFilter()
      {
      }

      public override DomainTypes.UIFilter Invoke(DomainTypes.UIFilter filter)
      {
        return new DomainTypes.UIFilter(filter.move, filter.camera, new QKeyHighlighter(), filter.objectives);
      }
    }

    [Serializable]
    internal sealed partial class BindFilterWithHint
      : FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>
    {
      /// <summary>
      /// Continuation that takes the highlighted filter; AddMothershipBillboard sets it to
      /// ShowMarinesPrompt.
      /// </summary>
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func;

      /// <summary>
      /// Machine from WrapUiFilter that applies AbilityHighlightFilter to the filter captured by
      /// AddMothershipBillboard.
      /// </summary>
      public FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this;
      internal BindFilterWithHint(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect> Invoke(World config)
      {
        return Behavior.StateMachine.Detail.bind<DomainTypes.UIFilter, World, FSharpUnit, ScriptState, GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Runs after the one-second wait. It places a text billboard near the indicator, then applies
    /// the Q highlight to the filter and continues with ShowMarinesPrompt.
    /// </summary>
    [Serializable]
    internal sealed class AddMothershipBillboard
      : FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>>
    {
      public World world;

      public Indicator indicator;

      public DomainTypes.UIFilter uiFilter;

      internal AddMothershipBillboard(World world, Indicator indicator, DomainTypes.UIFilter uiFilter)
      {
        this.world = world;
        this.indicator = indicator;
        this.uiFilter = uiFilter;
      }

      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> Invoke(FSharpUnit unitVar)
      {
        Geometry.DomainTypes.Vec pos = indicator.Pos;
        // The offset is added to the indicator's position as read when Invoke runs, so an
        // indicator at (400, 300) puts the billboard at (550, 360).
        Geometry.DomainTypes.Vec offset = Geometry.DomainTypes.vec(150d, 60d);
        var billboard = new Billboard(world,
          pos + offset,
          "Select the mothership\nand build 4 extra marines");
        // world.Add is a side effect of Invoke itself, not of the returned machine, so each call
        // to this closure adds another billboard.
        world.Add(billboard);

        FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> next =
          new ShowMarinesPrompt(world);
        // WrapUiFilter is applied first to the rewrite function and then to the captured filter.
        // Its UIFilter-typed result is bound to ShowMarinesPrompt below.
        FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> highlight =
          Levels.WrapUiFilter<DomainTypes.UIFilter, World, ScriptState>(new AbilityHighlightFilter()).Invoke(uiFilter);
        return new BindFilterWithHint(next, highlight);
      }
    }

    [Serializable]
    internal sealed partial class BindUnitStep
      : FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>
    {
      /// <summary>
      /// Unit-taking continuation, here AddMothershipBillboard, whose billboard side effect happens
      /// only when it is invoked.
      /// </summary>
      public FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func;

      /// <summary>
      /// Machine with a unit result; here it is the waitFor built in WaitOneSecond.
      /// </summary>
      public FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> @this;
      internal BindUnitStep(FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect> Invoke(World config)
      {
        return Behavior.StateMachine.Detail.bind<FSharpUnit, World, FSharpUnit, ScriptState, GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Takes the filter from the completion machine and pairs a waitFor of 1 with
    /// AddMothershipBillboard. The filter is captured for the later highlight step.
    /// </summary>
    [Serializable]
    internal sealed class WaitOneSecond
      : FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>>
    {
      public World world;

      public Indicator indicator;

      internal WaitOneSecond(World world, Indicator indicator)
      {
        this.world = world;
        this.indicator = indicator;
      }

      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> Invoke(DomainTypes.UIFilter uiFilter)
      {
        FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> showIndicator =
          new AddMothershipBillboard(world, indicator, uiFilter);
        FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> wait =
          Behavior.StateMachine.waitFor<World, ScriptState, GlobalEffect>(1d);
        return new BindUnitStep(showIndicator, wait);
      }
    }

    [Serializable]
    internal sealed partial class BindFilterAfterWait
      : FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>
    {
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func;

      /// <summary>
      /// Machine built from complete.Invoke(uiFilter), whose UIFilter result type matches func's
      /// argument.
      /// </summary>
      public FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this;
      internal BindFilterAfterWait(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect> Invoke(World config)
      {
        return Behavior.StateMachine.Detail.bind<DomainTypes.UIFilter, World, FSharpUnit, ScriptState, GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Runs once the mineral check is done. It applies the supplied complete function to the
    /// captured filter and binds the resulting filter into WaitOneSecond.
    /// </summary>
    [Serializable]
    internal sealed class AwaitMothershipSelect
      : FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>>
    {
      /// <summary>
      /// Supplied through MineMineralsFollowUp. It maps a filter to a machine that yields the next
      /// filter, and it is called only inside Invoke, never by the constructor.
      /// </summary>
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;

      public World world;

      public Indicator indicator;

      public DomainTypes.UIFilter uiFilter;

      internal AwaitMothershipSelect(
        FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete,
        World world, Indicator indicator, DomainTypes.UIFilter uiFilter)
      {
        this.complete = complete;
        this.world = world;
        this.indicator = indicator;
        this.uiFilter = uiFilter;
      }

      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> Invoke(FSharpUnit unitVar)
      {
        FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> next =
          new WaitOneSecond(world, indicator);
        // The captured uiFilter is the one MineMineralsFollowUp received, not a filter read from
        // the world at this point.
        FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> completed =
          complete.Invoke(uiFilter);
        return new BindFilterAfterWait(next, completed);
      }
    }

    /// <summary>
    /// Predicate for waitUntil. It ignores the script state and reads the human player's minerals
    /// from world on every call.
    /// </summary>
    [Serializable]
    internal sealed class HasEnoughMinerals : FSharpFunc<ScriptState, bool>
    {
      public World world;

      internal HasEnoughMinerals(World world)
      {
        this.world = world;
      }

      public override bool Invoke(ScriptState state)
      {
        var player = world.HumanPlayer;
        // The comparison is strict: 150 minerals fail and 151 pass.
        return player.self.minerals > 150;
      }
    }

    [Serializable]
    internal sealed partial class BindUnitAfterWait
      : FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>
    {
      /// <summary>
      /// Continuation set to AwaitMothershipSelect by MineMineralsFollowUp.
      /// </summary>
      public FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func;

      /// <summary>
      /// The waitUntil machine built on HasEnoughMinerals.
      /// </summary>
      public FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> @this;
      internal BindUnitAfterWait(FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect> Invoke(World config)
      {
        return Behavior.StateMachine.Detail.bind<FSharpUnit, World, FSharpUnit, ScriptState, GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Takes the current filter and pairs a waitUntil on HasEnoughMinerals with
    /// AwaitMothershipSelect. That continuation carries complete, world, indicator and the filter.
    /// </summary>
    [Serializable]
    internal sealed class MineMineralsFollowUp
      : FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>>
    {
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;

      public World world;

      public Indicator indicator;

      internal MineMineralsFollowUp(
        FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete,
        World world, Indicator indicator)
      {
        this.complete = complete;
        this.world = world;
        this.indicator = indicator;
      }

      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> Invoke(DomainTypes.UIFilter uiFilter)
      {
        FSharpFunc<FSharpUnit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> showMessage =
          new AwaitMothershipSelect(complete, world, indicator, uiFilter);
        // A new HasEnoughMinerals is created on each Invoke, bound to this step's world.
        FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>> enoughFunds =
          Behavior.StateMachine.waitUntil<ScriptState, World, GlobalEffect>(new HasEnoughMinerals(world));
        return new BindUnitAfterWait(showMessage, enoughFunds);
      }
    }

    [Serializable]
    internal sealed partial class BindFilterFinal
      : FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>
    {
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func;

      /// <summary>
      /// Machine whose UIFilter result type matches func's argument.
      /// </summary>
      public FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this;
      internal BindFilterFinal(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<World, Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Behavior.DomainTypes.StateMachine<FSharpUnit, ScriptState, GlobalEffect> Invoke(World config)
      {
        return Behavior.StateMachine.Detail.bind<DomainTypes.UIFilter, World, FSharpUnit, ScriptState, GlobalEffect>(func, this.@this, config);
      }
    }
  }
}
