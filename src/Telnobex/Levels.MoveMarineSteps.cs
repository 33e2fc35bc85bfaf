/*
 * Builds the scripted tutorial sequence as a chain of function objects. An objective text is
 * shown, then a text billboard and an indicator are placed near a base position. The script waits
 * until a unit is close to the indicator, then runs a completion callback, clears a flag on the UI
 * filter, fires a shell burst and retires the indicator. Four volley iterations follow before
 * control passes to an indicator hint. Each step is a curried function: when invoked with the
 * previous result, it first builds its continuation and then returns a Bind wrapper that runs a
 * state machine and, going by the types, hands that machine's result to the continuation. The
 * random source, base position, callback, world and indicator are copied from step to step, so
 * every link works on the same objects.
 */
#pragma warning disable 1591

namespace Telnobex
{
using Microsoft.FSharp.Core;
using Telnobex.Unit;
using Telnobex.Behavior;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Geometry.DomainTypes;
using static Telnobex.Behavior.DomainTypes;
using static Telnobex.DomainTypes;

public static partial class Levels
{
  internal sealed partial class DelayedIndicatorHintStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
  {
    /// <summary>
    /// func is the IndicatorHintStep built in ExpireIndicatorStep.Invoke; this constructor only
    /// stores it, so building this object runs nothing from the hint step.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode]
    internal DelayedIndicatorHintStep(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func)
    {
      this.func = func;
    }

    /// <summary>
    /// The World received here is forwarded unchanged to delay together with the stored function.
    /// </summary>
    public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
    {
      return StateMachine.Detail.delay<World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(this.func, config);
    }
  }

  /// <summary>
  /// Runs after the shell burst has finished, since BindShellBurstStep passes control here only
  /// with that machine's unit result. It retires the indicator, runs the volley loop and then hands
  /// the captured filter to IndicatorHintStep.
  /// </summary>
  [System.Serializable]
  internal sealed class ExpireIndicatorStep : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
  {
    public IRandom random;

    public Vec pos;

    /// <summary>
    /// Completion callback passed down from MoveMarineTutorialStep; CompleteWithFilterStep is the
    /// step that invokes it, while here it is only forwarded to IndicatorHintStep.
    /// </summary>
    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public World world;

    /// <summary>
    /// The Indicator created in ShowMoveTutorialStep; this step changes its alive field and passes
    /// the same object to the volley body and the hint step.
    /// </summary>
    public Indicator indicator;

    /// <summary>
    /// Filter produced by the flag-clearing machine in FilterStep. It is captured because the shell
    /// burst and the loop both yield unit and so cannot carry it forward to IndicatorHintStep.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public UIFilter filter;

    [System.Diagnostics.DebuggerNonUserCode]
    internal ExpireIndicatorStep(IRandom random, Vec pos, FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete, World world, Indicator indicator, UIFilter filter)
    {
      this.random = random;
      this.pos = pos;
      this.complete = complete;
      this.world = world;
      this.indicator = indicator;
      this.filter = filter;
    }

    public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(Microsoft.FSharp.Core.Unit unit)
    {
      // Set when this step is invoked, before the loop machine is even built. Each later step that
      // receives this Indicator sees alive as false.
      this.indicator.alive = false;
      // RangeInt32(0, 1, 3) is the F# range 0..1..3, which yields 0, 1, 2 and 3 inclusive, so
      // forLoop runs the FriendlyVolleyStep body four times. A single body object is built and
      // serves every iteration.
      var repeat = StateMachine.Detail.forLoop<int, World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(Operators.OperatorIntrinsics.RangeInt32(0, 1, 3), new FriendlyVolleyStep(this.world, this.indicator));
      // Receives the same random, pos, complete, world and indicator as every earlier step, plus
      // the filter this step captured.
      var complete = new IndicatorHintStep(this.random, this.pos, this.complete, this.world, this.indicator, this.filter);
      // combine runs the repeat loop first and then the second machine. The hint step goes through
      // DelayedIndicatorHintStep so that its state machine is only created when the loop ends, not at the
      // moment this step is invoked.
      return StateMachine.Detail.combine<World, ScriptState, GlobalEffect, Microsoft.FSharp.Core.Unit>(repeat, new DelayedIndicatorHintStep(complete));
    }
  }

  [System.Serializable]
  internal sealed class BindShellBurstStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this;
    internal BindShellBurstStep(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

    public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
    {
      // The first type argument is the result type of @this, which is also func's input. config is
      // the World that both machines are given.
      return StateMachine.Detail.bind<Microsoft.FSharp.Core.Unit, World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(this.func, this.@this, config);
    }
  }

  /// <summary>
  /// Receives the filter after its flag was cleared, fires a shell burst offset from the indicator
  /// and then continues with ExpireIndicatorStep.
  /// </summary>
  [System.Serializable]
  internal sealed class IndicatorFollowUpStep : FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
  {
    public IRandom random;

    public Vec pos;

    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public World world;

    public Indicator indicator;

    [System.Diagnostics.DebuggerNonUserCode]
    internal IndicatorFollowUpStep(IRandom random, Vec pos, FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete, World world, Indicator indicator)
    {
      this.random = random;
      this.pos = pos;
      this.complete = complete;
      this.world = world;
      this.indicator = indicator;
    }

    public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(UIFilter filter)
    {
      // The filter is captured into the next step here because the burst machine returns unit and
      // would otherwise lose it.
      var next = new ExpireIndicatorStep(this.random, this.pos, this.complete, this.world, this.indicator, filter);
      // The indicator's position is read when this step is invoked, not when the indicator was
      // created. For example, an indicator at (350, 375) puts the burst at (450, 475).
      Vec indicatorPos = indicator.Pos;
      Vec offset = vec(100.0, 100.0);
      FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> shellBurst = CreateShellBurst<World, ScriptState>(indicatorPos + offset);
      // The burst machine runs first; its unit result then goes to ExpireIndicatorStep.
      return new BindShellBurstStep(next, shellBurst);
    }
  }

  /// <summary>
  /// Pure mapping from one UIFilter to another with no fields, so every instance behaves the same.
  /// </summary>
  [System.Serializable]
  internal sealed class ClearFilterFlagStep : FSharpFunc<UIFilter, UIFilter>
  {
    [System.Diagnostics.DebuggerNonUserCode]
    internal ClearFilterFlagStep()
    {
    }

    public override UIFilter Invoke(UIFilter filter)
    {
      // A new filter is built with its first constructor argument set to false. The camera,
      // abilityProcessor and objectives are taken unchanged from the input.
      return new UIFilter(false, filter.camera, filter.abilityProcessor, filter.objectives);
    }
  }

  /// <summary>
  /// Runs the flag-clearing machine and passes the UIFilter it yields to func, an
  /// IndicatorFollowUpStep.
  /// </summary>
  [System.Serializable]
  internal sealed class BindClearFlagStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> @this;
    internal BindClearFlagStep(FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

    public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
    {
      return StateMachine.Detail.bind<UIFilter, World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(this.func, this.@this, config);
    }
  }

  /// <summary>
  /// Takes the filter returned by the completion callback and turns it into a machine that clears
  /// its flag before the shell burst.
  /// </summary>
  [System.Serializable]
  internal sealed class FilterStep : FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
  {
    public IRandom random;

    public Vec pos;

    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public World world;

    public Indicator indicator;

    [System.Diagnostics.DebuggerNonUserCode]
    internal FilterStep(IRandom random, Vec pos, FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete, World world, Indicator indicator)
    {
      this.random = random;
      this.pos = pos;
      this.complete = complete;
      this.world = world;
      this.indicator = indicator;
    }

    public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(UIFilter filter)
    {
      // As in every step here, the continuation is built before the machine whose result feeds it.
      var next = new IndicatorFollowUpStep(this.random, this.pos, this.complete, this.world, this.indicator);
      // WrapUiFilter turns the pure ClearFilterFlagStep mapping into a filter-taking function.
      // Invoking it with the incoming filter gives a machine whose result is the updated filter.
      FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> clearFlag = WrapUiFilter<UIFilter, World, ScriptState>(new ClearFilterFlagStep()).Invoke(filter);
      return new BindClearFlagStep(next, clearFlag);
    }
  }

  /// <summary>
  /// Runs the machine returned by the completion callback and hands the UIFilter it yields to
  /// FilterStep.
  /// </summary>
  [System.Serializable]
  internal sealed class BindObjectiveCompletedStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> @this;
    internal BindObjectiveCompletedStep(FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

    public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
    {
      return StateMachine.Detail.bind<UIFilter, World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(this.func, this.@this, config);
    }
  }

  /// <summary>
  /// Runs once the wait for the unit to reach the indicator has ended. Its unit argument is the
  /// wait's result and is not read.
  /// </summary>
  [System.Serializable]
  internal sealed class CompleteWithFilterStep : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
  {
    public IRandom random;

    public Vec pos;

    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public World world;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public UIFilter filter;

    public Indicator indicator;

    [System.Diagnostics.DebuggerNonUserCode]
    internal CompleteWithFilterStep(IRandom random, Vec pos, FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete, World world, UIFilter filter, Indicator indicator)
    {
      this.random = random;
      this.pos = pos;
      this.complete = complete;
      this.world = world;
      this.filter = filter;
      this.indicator = indicator;
    }

    public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(Microsoft.FSharp.Core.Unit unit)
    {
      // Carries the indicator from ShowMoveTutorialStep forward, so the later burst and retirement
      // target that same object.
      var next = new FilterStep(this.random, this.pos, this.complete, this.world, this.indicator);
      // The callback gets the filter captured in ShowMoveTutorialStep, which is the one produced
      // by the objective step. The wait machine before this step yields only unit and has no
      // filter to pass on.
      FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> completeStep = this.complete.Invoke(this.filter);
      return new BindObjectiveCompletedStep(next, completeStep);
    }
  }

  /// <summary>
  /// Condition handed to waitUntil. The ScriptState argument is ignored, and both positions are
  /// read again on every call.
  /// </summary>
  [System.Serializable]
  internal sealed class MinionNearIndicatorPredicate : FSharpFunc<ScriptState, bool>
  {
    public IUnit minion;

    public Indicator indicator;

    [System.Diagnostics.DebuggerNonUserCode]
    internal MinionNearIndicatorPredicate(IUnit minion, Indicator indicator)
    {
      this.minion = minion;
      this.indicator = indicator;
    }

    public override bool Invoke(ScriptState state)
    {
      Vec minionPos = this.minion.Pos;
      // Strict comparison against three times the unit's radius. For example, a radius of 10 gives
      // a threshold of 30: a distance of 29.9 passes, but exactly 30 does not.
      return Geometry.Vec.distance(indicator.Pos, minionPos) < this.minion.Radius * 3.0;
    }
  }

  /// <summary>
  /// Runs the wait machine and, when it yields unit, continues with CompleteWithFilterStep.
  /// </summary>
  [System.Serializable]
  internal sealed class BindMarkerReachedStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this;
    internal BindMarkerReachedStep(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

    public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
    {
      return StateMachine.Detail.bind<Microsoft.FSharp.Core.Unit, World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(this.func, this.@this, config);
    }
  }

  /// <summary>
  /// Places the billboard and the target indicator into the world, then waits for the unit to come
  /// near the indicator.
  /// </summary>
  [System.Serializable]
  internal sealed class ShowMoveTutorialStep : FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
  {
    public IRandom random;

    public Vec pos;

    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public World world;

    public IUnit minion;

    [System.Diagnostics.DebuggerNonUserCode]
    internal ShowMoveTutorialStep(IRandom random, Vec pos, FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete, World world, IUnit minion)
    {
      this.random = random;
      this.pos = pos;
      this.complete = complete;
      this.world = world;
      this.minion = minion;
    }

    public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(UIFilter filter)
    {
      World world = this.world;
      World billboardWorld = world;
      Vec unitPos1 = this.pos;
      Vec unitPos2 = vec(100.0, 50.0);
      // Billboard position is pos plus (100, 50); for example, pos (200, 300) gives (300, 350).
      var billboardPos = unitPos1 + unitPos2;
      Billboard billboard1 = new Billboard(billboardWorld, billboardPos, "Right click - move");
      // The billboard and indicator are added only when this step is invoked, which happens after
      // the objective machine has yielded its filter, not when the chain is first assembled.
      world.Add(billboard1);
      World world1 = this.world;
      Vec unitPos = vec(150.0, 75.0);
      Indicator indicator1;
      // Indicator goes at pos plus (150, 75), which is (350, 375) for pos (200, 300). This one
      // object is shared by the predicate and every later step.
      Indicator indicator2 = indicator1 = new Indicator(world1, this.pos + unitPos);
      world1.Add(indicator2);
      Indicator indicator = indicator1;
      // The filter passed in is captured here so the completion callback can receive it after the
      // wait.
      var puck = new CompleteWithFilterStep(this.random, this.pos, this.complete, this.world, filter, indicator);
      // The predicate keeps references to the unit and the indicator rather than copies of their
      // positions, so each check uses their current state.
      var endGame = StateMachine.waitUntil<ScriptState, World, GlobalEffect>(new MinionNearIndicatorPredicate(this.minion, indicator));
      return new BindMarkerReachedStep(puck, endGame);
    }
  }

  /// <summary>
  /// Runs the objective machine and passes the UIFilter it yields to ShowMoveTutorialStep.
  /// </summary>
  [System.Serializable]
  internal sealed class BindMoveStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> @this;
    internal BindMoveStep(FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

    public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
    {
      return StateMachine.Detail.bind<UIFilter, World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(this.func, this.@this, config);
    }
  }

  /// <summary>
  /// Head of the chain: given a filter, it shows the objective text and then continues with the
  /// billboard, indicator and wait in ShowMoveTutorialStep.
  /// </summary>
  [System.Serializable]
  internal sealed class MoveMarineTutorialStep : FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
  {
    public IRandom random;

    public Vec pos;

    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public World world;

    public IUnit minion;

    [System.Diagnostics.DebuggerNonUserCode]
    internal MoveMarineTutorialStep(IRandom random, Vec pos, FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete, World world, IUnit minion)
    {
      this.random = random;
      this.pos = pos;
      this.complete = complete;
      this.world = world;
      this.minion = minion;
    }

    public override FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(UIFilter filter)
    {
      var moveTheMarineToTheMarker = new ShowMoveTutorialStep(this.random, this.pos, this.complete, this.world, this.minion);
      // Invoking CreateObjectiveFilter's result with the incoming filter gives a machine whose
      // UIFilter result is what ShowMoveTutorialStep receives.
      FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> showObjective = CreateObjectiveFilter<World, ScriptState>("Move the marine to the marker").Invoke(filter);
      return new BindMoveStep(moveTheMarineToTheMarker, showObjective);
    }
  }

  [System.Serializable]
  internal sealed class BindMoveTutorialStep : FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> @this;
    internal BindMoveTutorialStep(FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }

    public override StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
    {
      return StateMachine.Detail.bind<UIFilter, World, Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(this.func, this.@this, config);
    }
  }

  [System.Serializable]
  internal sealed partial class FilterRefState : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
  {
    /// <summary>
    /// Holds the same shared values as the step classes, but keeps the filter in an FSharpRef cell
    /// instead of a plain field.
    /// </summary>
    public IRandom random;

    public Vec pos;

    public FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public World world;

    public IUnit minion;

    /// <summary>
    /// FSharpRef is a mutable reference cell, so every object holding this same cell sees any value
    /// later written to it.
    /// </summary>
    public FSharpRef<UIFilter> filter;

    [System.Diagnostics.DebuggerNonUserCode]
    internal FilterRefState(IRandom random, Vec pos, FSharpFunc<UIFilter, FSharpFunc<World, StateMachine<UIFilter, ScriptState, GlobalEffect>>> complete, World world, IUnit minion, FSharpRef<UIFilter> filter)
    {
      this.random = random;
      this.pos = pos;
      this.complete = complete;
      this.world = world;
      this.minion = minion;
      this.filter = filter;
    }
  }
}
}

#pragma warning restore 1591
