/*
 * Scripts a chain of stages for a level as state machines over World, ScriptState and
 * GlobalEffect, where each stage builds the next one when its Invoke runs. Control starts in
 * MothershipSetup, which issues a worker rally command and loops over four indices. It then passes
 * through MineralFieldsLabelStep, ForEachCornerStep, DelayBeforeLabelStep, WorkersLabelStep and
 * SelectWorkersStep to MineMineralsStep, placing text billboards at offsets from the indicator and
 * waiting between them. The world, indicator, UI filter and continuation captured at the start are
 * copied field by field into every later stage rather than shared any other way. The Bind* classes
 * pair a waiting or filter-producing machine with the stage after it, and DelayedStart keeps a
 * stage's Invoke from running while the machine that precedes it is still being built.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using FSharpUnit = Microsoft.FSharp.Core.Unit;

namespace Telnobex
{
  public static partial class Levels
  {
    /// <summary>
    /// Stage that takes the UIFilter produced by the filter-enabling machine ahead of it, builds a
    /// "Mine 150 minerals" objective machine from that filter, and pairs it with
    /// MineMineralsFollowUp as what comes next.
    /// </summary>
    [Serializable]
    internal sealed class MineMineralsStep : FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>>
    {
      /// <summary>
      /// Continuation carried unchanged from MothershipSetup; this stage does not call it but hands
      /// it to MineMineralsFollowUp together with world and indicator.
      /// </summary>
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Telnobex.World world;

      /// <summary>
      /// Anchor point: every billboard and the rally point in this chain are placed at
      /// indicator.Pos plus a fixed offset.
      /// </summary>
      public Telnobex.Unit.Indicator indicator;

      /// <summary>
      /// Stores the captured values as given; nothing is checked, so a null argument is kept and
      /// only fails once a later stage uses it.
      /// </summary>
      [System.Diagnostics.DebuggerNonUserCode]
      internal MineMineralsStep(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete, Telnobex.World world, Telnobex.Unit.Indicator indicator)
      {
        this.complete = complete;
        this.world = world;
        this.indicator = indicator;
      }

      /// <summary>
      /// Unlike the earlier stages, this one gets its filter as an argument and keeps no uiFilter
      /// field: the filter comes from the result of the machine built in SelectWorkersStep, not
      /// from the value captured at setup.
      /// </summary>
      public override FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> Invoke(DomainTypes.UIFilter filter)
      {
        // The follow-up takes a UIFilter, which matches the result type of objectiveStep, the same
        // func/@this pairing that the Bind* classes below pass to bind.
        FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete = new MineMineralsFollowUp(this.complete, this.world, this.indicator);
        // CreateObjectiveFilter is applied first to the objective text and then to the incoming
        // filter, which gives a machine whose result is again a UIFilter.
        FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>> objectiveStep = Telnobex.Levels.CreateObjectiveFilter<Telnobex.World, Telnobex.ScriptState>("Mine 150 minerals").Invoke(filter);
        return new BindFilterFinal(complete, objectiveStep);
      }
    }

    /// <summary>
    /// Mapping from one UIFilter to a new one: the first constructor argument is forced to true
    /// while camera, abilityProcessor and objectives are copied from the input, so the filter
    /// passed in is not changed by this call.
    /// </summary>
    [Serializable]
    internal sealed class FilterEnabler : FSharpFunc<DomainTypes.UIFilter, DomainTypes.UIFilter>
    {

      [System.Diagnostics.DebuggerNonUserCode]
      internal FilterEnabler()
      {
      }

      public override DomainTypes.UIFilter Invoke(DomainTypes.UIFilter filter)
      {
        return new DomainTypes.UIFilter(true, filter.camera, filter.abilityProcessor, filter.objectives);
      }
    }

    [Serializable]
    internal sealed class BindStep : FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>
    {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this;
      internal BindStep(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect> Invoke(Telnobex.World config)
      {
        // The first type argument is the value passed from @this to func, here UIFilter, where
        // every other Bind* class in this file uses unit.
        return Telnobex.Behavior.StateMachine.Detail.bind<DomainTypes.UIFilter, Telnobex.World, FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Stage that posts the mining instruction billboard and then wraps the captured uiFilter in a
    /// machine that yields an enabled copy, with the objective stage as what follows.
    /// </summary>
    [Serializable]
    internal sealed class SelectWorkersStep : FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>>
    {
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Telnobex.World world;

      public Telnobex.Unit.Indicator indicator;

      /// <summary>
      /// Filter captured at setup; this is the only stage that reads it, while the stages before it
      /// only pass it along.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DomainTypes.UIFilter uiFilter;

      [System.Diagnostics.DebuggerNonUserCode]
      internal SelectWorkersStep(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete, Telnobex.World world, Telnobex.Unit.Indicator indicator, DomainTypes.UIFilter uiFilter)
      {
        this.complete = complete;
        this.world = world;
        this.indicator = indicator;
        this.uiFilter = uiFilter;
      }

      /// <summary>
      /// Side effects happen here, when Invoke runs, and not when the stage object is constructed
      /// by WorkersLabelStep.
      /// </summary>
      public override FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> Invoke(FSharpUnit unitVar)
      {
        Telnobex.World f = this.world;
        // Offset (150, 270) from the indicator: with the indicator at (100, 100) the billboard is
        // placed at (250, 370). The two \n breaks split the text into three lines.
        Telnobex.Unit.Billboard billboard = new Telnobex.Unit.Billboard(f, indicator.Pos + Telnobex.Geometry.DomainTypes.vec(150.0, 270.0), "Select workers and\nright click on a\nmineral field to mine.");
        this.world.Add(billboard);
        // The objective stage gets the same continuation, world and indicator but no uiFilter,
        // because it takes the filter from enableFilter's result.
        FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete = new MineMineralsStep(this.complete, this.world, this.indicator);
        // WrapUiFilter is given the FilterEnabler mapping and then applied to the captured
        // uiFilter, which gives a machine whose result is a UIFilter, as BindStep requires.
        FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>> enableFilter = Telnobex.Levels.WrapUiFilter<DomainTypes.UIFilter, Telnobex.World, Telnobex.ScriptState>(new FilterEnabler()).Invoke(this.uiFilter);
        return new BindStep(complete, enableFilter);
      }
    }

    [Serializable]
    internal sealed class BindSelectWorkersStep : FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>
    {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this;
      internal BindSelectWorkersStep(FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect> Invoke(Telnobex.World config)
      {
        return Telnobex.Behavior.StateMachine.Detail.bind<FSharpUnit, Telnobex.World, FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Stage that labels the workers, then pairs a 1.0 wait with the instruction stage.
    /// </summary>
    [Serializable]
    internal sealed class WorkersLabelStep : FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>>
    {
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Telnobex.World world;

      public Telnobex.Unit.Indicator indicator;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DomainTypes.UIFilter uiFilter;

      [System.Diagnostics.DebuggerNonUserCode]
      internal WorkersLabelStep(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete, Telnobex.World world, Telnobex.Unit.Indicator indicator, DomainTypes.UIFilter uiFilter)
      {
        this.complete = complete;
        this.world = world;
        this.indicator = indicator;
        this.uiFilter = uiFilter;
      }

      public override FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> Invoke(FSharpUnit unitVar)
      {
        Telnobex.World f = this.world;
        // Offset (-50, 210): with the indicator at (100, 100) the label is placed at (50, 310). It
        // uses the same x offset as the "Mineral Fields" label and a y offset 110 smaller.
        Telnobex.Unit.Billboard billboard = new Telnobex.Unit.Billboard(f, indicator.Pos + Telnobex.Geometry.DomainTypes.vec(-50.0, 210.0), "Workers");
        this.world.Add(billboard);
        // Every captured value is copied into the next stage unchanged.
        FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func = new SelectWorkersStep(this.complete, this.world, this.indicator, this.uiFilter);
        // waitFor(1.0) is the machine that BindSelectWorkersStep pairs with SelectWorkersStep, so
        // it separates this label from the instruction billboard.
        FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> wait = Telnobex.Behavior.StateMachine.waitFor<Telnobex.World, Telnobex.ScriptState, Telnobex.GlobalEffect>(1.0);
        return new BindSelectWorkersStep(func, wait);
      }
    }

    /// <summary>
    /// Unit bind with the same shape as BindSelectWorkersStep; DelayBeforeLabelStep uses it to pair
    /// its 0.1 wait with WorkersLabelStep.
    /// </summary>
    [Serializable]
    internal sealed class BindDelayStep : FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>
    {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this;
      internal BindDelayStep(FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect> Invoke(Telnobex.World config)
      {
        return Telnobex.Behavior.StateMachine.Detail.bind<FSharpUnit, Telnobex.World, FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Stage that changes nothing in the world: its Invoke only builds a 0.1 wait and pairs it with
    /// WorkersLabelStep.
    /// </summary>
    [Serializable]
    internal sealed class DelayBeforeLabelStep : FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>>
    {
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Telnobex.World world;

      public Telnobex.Unit.Indicator indicator;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DomainTypes.UIFilter uiFilter;

      [System.Diagnostics.DebuggerNonUserCode]
      internal DelayBeforeLabelStep(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete, Telnobex.World world, Telnobex.Unit.Indicator indicator, DomainTypes.UIFilter uiFilter)
      {
        this.complete = complete;
        this.world = world;
        this.indicator = indicator;
        this.uiFilter = uiFilter;
      }

      public override FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> Invoke(FSharpUnit unitVar)
      {
        FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func = new WorkersLabelStep(this.complete, this.world, this.indicator, this.uiFilter);
        // 0.1 is one tenth of the 1.0 waits that follow each label.
        FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> wait = Telnobex.Behavior.StateMachine.waitFor<Telnobex.World, Telnobex.ScriptState, Telnobex.GlobalEffect>(0.1);
        return new BindDelayStep(func, wait);
      }
    }

    /// <summary>
    /// Holds a stage func without running it and gives it, together with config, to Detail.delay on
    /// each Invoke. This way, building a DelayedStart never runs func's Invoke or the world.Add
    /// calls made further along the chain.
    /// </summary>
    [Serializable]
    internal sealed class DelayedStart : FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>
    {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func;

      [System.Diagnostics.DebuggerNonUserCode]
      internal DelayedStart(FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func)
      {
        this.func = func;
      }

      public override Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect> Invoke(Telnobex.World config)
      {
        return Telnobex.Behavior.StateMachine.Detail.delay<Telnobex.World, FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>(func, config);
      }
    }

    /// <summary>
    /// Stage that loops over four worker offsets and then continues into the delayed labeling
    /// stages.
    /// </summary>
    [Serializable]
    internal sealed class ForEachCornerStep : FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>>
    {
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Telnobex.World world;

      public Telnobex.Unit.Indicator indicator;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DomainTypes.UIFilter uiFilter;

      [System.Diagnostics.DebuggerNonUserCode]
      internal ForEachCornerStep(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete, Telnobex.World world, Telnobex.Unit.Indicator indicator, DomainTypes.UIFilter uiFilter)
      {
        this.complete = complete;
        this.world = world;
        this.indicator = indicator;
        this.uiFilter = uiFilter;
      }

      public override FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> Invoke(FSharpUnit unitVar)
      {
        // Four offsets at the corners of a 30 by 30 square. The list is built from nested Cons
        // calls that end in Empty, so its order is (0,0), (0,30), (30,0), (30,30).
        FSharpList<Telnobex.Geometry.DomainTypes.Vec> units = FSharpList<Telnobex.Geometry.DomainTypes.Vec>.Cons(Telnobex.Geometry.DomainTypes.vec(0.0, 0.0), FSharpList<Telnobex.Geometry.DomainTypes.Vec>.Cons(Telnobex.Geometry.DomainTypes.vec(0.0, 30.0), FSharpList<Telnobex.Geometry.DomainTypes.Vec>.Cons(Telnobex.Geometry.DomainTypes.vec(30.0, 0.0), FSharpList<Telnobex.Geometry.DomainTypes.Vec>.Cons(Telnobex.Geometry.DomainTypes.vec(30.0, 30.0), FSharpList<Telnobex.Geometry.DomainTypes.Vec>.Empty))));
        // forLoop receives the offset list and a WorkerSpawnFactory that holds world and
        // indicator; the loop body for each offset comes from that factory.
        FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> spawnWorkers = Telnobex.Behavior.StateMachine.Detail.forLoop<Telnobex.Geometry.DomainTypes.Vec, Telnobex.World, FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>(units, new WorkerSpawnFactory(this.world, this.indicator));
        // Only constructed here; its Invoke, and so the 0.1 wait and the labels after it, is left
        // to DelayedStart.
        FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete = new DelayBeforeLabelStep(this.complete, this.world, this.indicator, this.uiFilter);
        // combine takes the worker loop first and the DelayedStart-wrapped stage second, and this
        // method returns the combined machine.
        return Telnobex.Behavior.StateMachine.Detail.combine<Telnobex.World, Telnobex.ScriptState, Telnobex.GlobalEffect, FSharpUnit>(spawnWorkers, new DelayedStart(complete));
      }
    }

    /// <summary>
    /// Unit bind used by MineralFieldsLabelStep to pair its 1.0 wait with ForEachCornerStep.
    /// </summary>
    [Serializable]
    internal sealed class BindFieldsStep : FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>
    {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this;
      internal BindFieldsStep(FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect> Invoke(Telnobex.World config)
      {
        return Telnobex.Behavior.StateMachine.Detail.bind<FSharpUnit, Telnobex.World, FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>(func, this.@this, config);
      }
    }

    /// <summary>
    /// Stage that MothershipSetup places second in its combine, after the index loop; it labels the
    /// mineral fields and then waits before the worker loop.
    /// </summary>
    [Serializable]
    internal sealed class MineralFieldsLabelStep : FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>>
    {
      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Telnobex.World world;

      public Telnobex.Unit.Indicator indicator;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DomainTypes.UIFilter uiFilter;

      [System.Diagnostics.DebuggerNonUserCode]
      internal MineralFieldsLabelStep(FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete, Telnobex.World world, Telnobex.Unit.Indicator indicator, DomainTypes.UIFilter uiFilter)
      {
        this.complete = complete;
        this.world = world;
        this.indicator = indicator;
        this.uiFilter = uiFilter;
      }

      public override FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> Invoke(FSharpUnit unitVar)
      {
        Telnobex.World f = this.world;
        // Offset (-50, 320): with the indicator at (100, 100) the label is placed at (50, 420),
        // while the rally point set in MothershipSetup uses (-25, 350), 25 and 30 further along
        // the two axes.
        Telnobex.Unit.Billboard billboard = new Telnobex.Unit.Billboard(f, indicator.Pos + Telnobex.Geometry.DomainTypes.vec(-50.0, 320.0), "Mineral Fields");
        this.world.Add(billboard);
        FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func = new ForEachCornerStep(this.complete, this.world, this.indicator, this.uiFilter);
        // The same 1.0 wait used after the workers label, here placed before ForEachCornerStep.
        FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> wait = Telnobex.Behavior.StateMachine.waitFor<Telnobex.World, Telnobex.ScriptState, Telnobex.GlobalEffect>(1.0);
        return new BindFieldsStep(func, wait);
      }
    }

    [Serializable]
    internal sealed class BindLabelStep : FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>
    {
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this;
      internal BindLabelStep(FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>> func, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> @this) { this.func = func; this.@this = @this; }

      public override Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect> Invoke(Telnobex.World config)
      {
        return Telnobex.Behavior.StateMachine.Detail.bind<FSharpUnit, Telnobex.World, FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>(func, this.@this, config);
      }
    }

    [Serializable]
    internal sealed partial class MothershipSetup : FSharpFunc<FSharpUnit, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>>>
    {
      /// <summary>
      /// Used only to build the Context for the rally command.
      /// </summary>
      public Telnobex.Common.DomainTypes.IRandom random;

      public FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete;

      /// <summary>
      /// The same World receives every billboard in the chain and is also passed to each Billboard
      /// constructor.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Telnobex.World world;

      public Telnobex.Unit.Indicator indicator;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DomainTypes.UIFilter uiFilter;

      /// <summary>
      /// Receives the worker rally command when Invoke runs.
      /// </summary>
      public Telnobex.Unit.Mothership mothership;

      /// <summary>
      /// Stores all six captured values as given, with no checks.
      /// </summary>
      [System.Diagnostics.DebuggerNonUserCode]
      internal MothershipSetup(Telnobex.Common.DomainTypes.IRandom random, FSharpFunc<DomainTypes.UIFilter, FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, Telnobex.ScriptState, Telnobex.GlobalEffect>>> complete, Telnobex.World world, Telnobex.Unit.Indicator indicator, DomainTypes.UIFilter uiFilter, Telnobex.Unit.Mothership mothership)
      {
        this.random = random;
        this.complete = complete;
        this.world = world;
        this.indicator = indicator;
        this.uiFilter = uiFilter;
        this.mothership = mothership;
      }

      /// <summary>
      /// Issues the rally command at once as a side effect of Invoke, with
      /// AbilityScheduling.Immediate, a Context built from 0, the captured random and false, and a
      /// target of indicator.Pos plus (-25, 350), for example (75, 450) when the indicator is at
      /// (100, 100).
      /// </summary>
      public override FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> Invoke(FSharpUnit unitVar)
      {
                // Workers the mothership builds go to the second mineral field spawned below.
                mothership.Command(new Telnobex.Unit.Context(0d, random, false), Tuple.Create(Telnobex.Common.DomainTypes.AbilityScheduling.Immediate, Telnobex.Common.DomainTypes.Ability.WorkerRallyPoint, indicator.Pos + Telnobex.Geometry.DomainTypes.vec(-25.0, 350.0)));
        // RangeInt32(0, 1, 3) is the F# range 0..1..3, the four indices 0, 1, 2 and 3. forLoop is
        // given those indices and a SpawnDelayStep that holds world and indicator.
        FSharpFunc<Telnobex.World, Telnobex.Behavior.DomainTypes.StateMachine<FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>> spawnFields = Telnobex.Behavior.StateMachine.Detail.forLoop<int, Telnobex.World, FSharpUnit, Telnobex.ScriptState, Telnobex.GlobalEffect>(Operators.OperatorIntrinsics.RangeInt32(0, 1, 3), new SpawnDelayStep(this.world, this.indicator));
        // The label stage is wrapped in DelayedStart so that its billboard is not added while this
        // method builds the loop; combine places it after spawnFields.
        return Telnobex.Behavior.StateMachine.Detail.combine<Telnobex.World, Telnobex.ScriptState, Telnobex.GlobalEffect, FSharpUnit>(spawnFields, new DelayedStart(new MineralFieldsLabelStep(this.complete, this.world, this.indicator, this.uiFilter)));
      }
    }
  }
}
