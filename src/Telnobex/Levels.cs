/*
 * Supplies level definitions and the script pieces they are built from. worldFactories exposes a
 * name-keyed map of curried builders that take a resource manager, then a random source, and
 * return a World; TestCornerLevel is one such builder. The nested function classes compose a
 * script state machine: BindFactory binds a machine that yields the current World to
 * WhileLoopFactory, whose loop body repeats a step of waitFor 1.0 followed by an empty result,
 * under a condition that asks whether a Spawner is among the world's units. MixedSquadSequence is
 * a lazily stepped sequence that creates eight enemy units around a position each time it is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Telnobex {
  public static partial class Levels {
    /// <summary>
    /// Each read returns the map held in StartupCode.Levels.LevelsByName; its values are curried,
    /// so a caller applies the resource manager first and then the random source to get a World.
    /// </summary>
    public static FSharpMap<
      string, 
      FSharpFunc<Presentation.DomainTypes.IResourceManager, FSharpFunc<Common.DomainTypes.IRandom, World>>
    > worldFactories { get {
      return StartupCode.Levels.LevelsByName;
    } }
    /// <summary>
    /// Linear search from the head. The empty end node is the one whose TailOrNull is null, so an
    /// empty list returns false without reading any head. Comparison uses F# generic equality, and
    /// the first match returns true at once, so duplicates cost nothing extra.
    /// </summary>
    internal static bool ListContains<T>(T value, FSharpList<T> xs1) {
      while (xs1.TailOrNull != null) {
        var node=xs1;
        var tail=node.TailOrNull;
        var head=node.HeadOrDefault;
        if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(value, head)) {
          return true;
        }
        xs1=tail;
      }
      return false;
    }
    /// <summary>
    /// unitVar is ignored. world.Units is read once here, so the result covers the list as it stood
    /// at this call, while SeqModule.Filter only applies the predicate item by item when the result
    /// is enumerated.
    /// </summary>
    internal static IEnumerable<DomainTypes.IUnit> FilterSpawners(World world, Microsoft.FSharp.Core.Unit unitVar) {
      var units=world.Units;
      return SeqModule.Filter(new ShellUnitPredicate(), units);
    }
    /// <summary>
    /// Captures pos in a LerpCameraStep and hands that step to DeferredStep; nothing here applies
    /// the step, so any work happens only when the returned function is later applied to a config.
    /// </summary>
    internal static FSharpFunc<TConfig, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect>> CreateShellBurst<TConfig, TState>(Geometry.DomainTypes.Vec pos) where TState : Behavior.DomainTypes.IWithDt {
      FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<TConfig, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, TState, GlobalEffect>>> step=new LerpCameraStep<TConfig, TState>(pos);
      return new DeferredStep<TConfig, TState>(step);
    }
    /// <summary>
    /// An enemy tank set into siege mode where it stands.
    /// </summary>
    internal static DomainTypes.IUnit siegedEnemyTank(World world, Unit.Context ctx, Geometry.DomainTypes.Vec pos) {
      var tank=new Unit.Tank.Shell(world, pos, DomainTypes.Team.Enemy);
      // Ability1 is issued with Immediate scheduling and aimed at the tank's own spawn point, so
      // the order is given before the tank is returned; this method makes no world.Add call
      // itself.
      tank.Command(ctx, new Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Geometry.DomainTypes.Vec>(Common.DomainTypes.AbilityScheduling.Immediate, Common.DomainTypes.Ability.Ability1, pos));
      return tank;
    }
    /// <summary>
    /// The input type of WrapUiFilter is fixed to UIFilter here, so the result maps a UIFilter to a
    /// state machine whose value is also a UIFilter.
    /// </summary>
    internal static FSharpFunc<DomainTypes.UIFilter, FSharpFunc<TConfig, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> CreateObjectiveFilter<TConfig, TState>(string objective) {
      var filter=WrapUiFilter<DomainTypes.UIFilter, TConfig, TState>(new ObjectiveFilter(objective));
      return filter;
    }
    /// <summary>
    /// Only constructs an ApplyFilterProcessor around proc; nothing in this method invokes proc.
    /// </summary>
    internal static FSharpFunc<TInput, FSharpFunc<TConfig, Behavior.DomainTypes.StateMachine<DomainTypes.UIFilter, TState, GlobalEffect>>> WrapUiFilter<TInput, TConfig, TState>(FSharpFunc<TInput, DomainTypes.UIFilter> proc) {
      return new ApplyFilterProcessor<TInput, TConfig, TState>(proc);
    }
    [Serializable]
    internal sealed class TestCornerLevel : OptimizedClosures.FSharpFunc<Presentation.DomainTypes.IResourceManager, Common.DomainTypes.IRandom, World> {
      internal TestCornerLevel() {
      }
      public override World Invoke(Presentation.DomainTypes.IResourceManager resourceManager, Common.DomainTypes.IRandom random) {
        // The Test-Corner model must be loadable through the resource manager. fromMeshes is
        // applied to random and true first, then to the model, to give the WorldMap.
        Microsoft.Xna.Framework.Graphics.Model model=resourceManager.Model("Test-Corner");
        DomainTypes.WorldMap map = FSharpFunc<Common.DomainTypes.IRandom, bool>
           .InvokeFast(Environment.WorldMap.fromMeshes, random, true)
           .Invoke(model);
        var world=new World(resourceManager, map);
        // All units sit relative to (200,200): the marines land at (150,200), (200,200) and
        // (250,200), and the Dummy at (200,275).
        Geometry.DomainTypes.Vec pos = Geometry.DomainTypes.vec(200d, 200d);
        var leftShell=new Unit.Marine.Shell(world, pos + Geometry.DomainTypes.vec(-50d, 0d), DomainTypes.Team.Friendly);
        var middleShell=new Unit.Marine.Shell(world, pos + Geometry.DomainTypes.vec(0d, 0d), DomainTypes.Team.Friendly);
        var rightShell=new Unit.Marine.Shell(world, pos + Geometry.DomainTypes.vec(50d, 0d), DomainTypes.Team.Friendly);
        // The list keeps construction order, left, middle, right, then Dummy, so the loop below
        // adds them to the world in that same order.
        var units = FSharpList<DomainTypes.IUnit>.Cons(
          leftShell, FSharpList<DomainTypes.IUnit>.Cons(
            middleShell, FSharpList<DomainTypes.IUnit>.Cons(
              rightShell, FSharpList<DomainTypes.IUnit>.Cons(
                new Unit.Dummy(world, pos + Geometry.DomainTypes.vec(0d, 75d)), FSharpList<DomainTypes.IUnit>.Empty))));
        var list = units;
        // The walk stops at the empty end node, whose TailOrNull is null, so each of the four
        // units is added exactly once.
        while (list.TailOrNull != null) {
          var node = list;
          var tail = node.TailOrNull;
          var head = node.HeadOrDefault;
          world.Add(head);
          list=tail;
        }
        return world;
      }
    }
    [Serializable]
    internal sealed class SpawnerTest : FSharpFunc<DomainTypes.IUnit, bool> {
      internal SpawnerTest() {
      }
      /// <summary>
      /// A plain type test: true for Unit.Spawner and any subclass of it, false for other units and
      /// for null.
      /// </summary>
      public override bool Invoke(DomainTypes.IUnit unit) {
        var isSpawner = unit is Unit.Spawner;
        return isSpawner;
      }
    }
    [Serializable]
    internal sealed class HasSpawnerCheck : FSharpFunc<Microsoft.FSharp.Core.Unit, bool> {
      internal HasSpawnerCheck(World world) {
        this.world=world;
      }
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public World world;
      /// <summary>
      /// world.Units is read afresh on every call, so when used as a loop condition it sees
      /// spawners added or removed between iterations. Exists stops at the first Spawner and
      /// returns false for an empty list.
      /// </summary>
      public override bool Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        var units=world.Units;
        return ListModule.Exists(new SpawnerTest(), units);
      }
    }
    [Serializable]
    internal sealed class EmptyStateMachine : OptimizedClosures.FSharpFunc<Microsoft.FSharp.Core.Unit, World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      internal EmptyStateMachine() {
      }
      /// <summary>
      /// Ignores both arguments and finishes at once with the unit value (null) and no effects;
      /// WaitStep uses it as the continuation after the wait so the composed step ends with unit.
      /// </summary>
      public override Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(Microsoft.FSharp.Core.Unit unitVar, World world) {
        return Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>.NewValue(null, FSharpList<GlobalEffect>.Empty);
      }
    }
    [Serializable]
    internal sealed class BindStateMachine : FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      /// <summary>
      /// Holds a continuation and a first machine until a World is supplied; Invoke passes both,
      /// with that World, to Detail.bind.
      /// </summary>
      public BindStateMachine(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this) {
        this.func=func;
        this.@this=@this;
      }
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this;
      public override Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config) {
        return Behavior.StateMachine.Detail.bind(func, this.@this, config);
      }
    }
    [Serializable]
    internal sealed class WaitStep : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> {
      internal WaitStep() {
      }
      /// <summary>
      /// Each call builds a new pair, waitFor with 1.0 first and EmptyStateMachine as the
      /// continuation, joined by BindStateMachine.
      /// </summary>
      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        var func=new EmptyStateMachine();
        var @this=Behavior.StateMachine.waitFor<World, ScriptState, GlobalEffect>(1d);
        return new BindStateMachine(func, @this);
      }
    }
    [Serializable]
    internal sealed class DelayStep : FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      internal DelayStep(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func) {
        this.func=func;
      }
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
      /// <summary>
      /// Holds func until a World arrives; Invoke then passes func and that World to Detail.delay.
      /// </summary>
      public override Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config) {
        return Behavior.StateMachine.Detail.delay(func, config);
      }
    }
    [Serializable]
    internal sealed class WhileLoopStep : FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      internal WhileLoopStep(FSharpFunc<Microsoft.FSharp.Core.Unit, bool> pred, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> body) {
        this.pred=pred;
        this.body=body;
      }
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Microsoft.FSharp.Core.Unit, bool> pred;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> body;
      /// <summary>
      /// pred takes unit rather than the World config, so the condition depends only on what pred
      /// captured; in WhileLoopFactory that is the World given to the factory.
      /// </summary>
      public override Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config) {
        return Behavior.StateMachine.Detail.whileLoop(pred, body, config);
      }
    }
    [Serializable]
    internal sealed class WhileLoopFactory : FSharpFunc<World, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> {
      internal WhileLoopFactory() {
      }
      /// <summary>
      /// The condition is HasSpawnerCheck on the given World, and the body is WaitStep wrapped in
      /// DelayStep, so the condition is whether world.Units still contains a Spawner.
      /// </summary>
      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(World world) {
        var pred=new HasSpawnerCheck(world);
        FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func=new WaitStep();
        var body=new DelayStep(func);
        return new WhileLoopStep(pred, body);
      }
    }
    [Serializable]
    internal sealed class ValueStateMachine : FSharpFunc<World, Behavior.DomainTypes.StateMachine<World, ScriptState, GlobalEffect>> {
      internal ValueStateMachine() {
      }
      /// <summary>
      /// Returns the config World itself as the value, with no effects; BindWorldStep relies on
      /// this to hand the current World to WhileLoopFactory.
      /// </summary>
      public override Behavior.DomainTypes.StateMachine<World, ScriptState, GlobalEffect> Invoke(World config) {
        return Behavior.DomainTypes.StateMachine<World, ScriptState, GlobalEffect>.NewValue(config, FSharpList<GlobalEffect>.Empty);
      }
    }
    [Serializable]
    internal sealed class BindWorldStep : FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      public BindWorldStep(FSharpFunc<World, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, Behavior.DomainTypes.StateMachine<World, ScriptState, GlobalEffect>> @this) {
        this.func=func;
        this.@this=@this;
      }
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<World, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<World, Behavior.DomainTypes.StateMachine<World, ScriptState, GlobalEffect>> @this;
      /// <summary>
      /// Same shape as BindStateMachine, except that the first machine yields a World, which func
      /// turns into the next machine.
      /// </summary>
      public override Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config) {
        return Behavior.StateMachine.Detail.bind(func, this.@this, config);
      }
    }
    [Serializable]
    internal sealed class BindFactory : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> {
      internal BindFactory() {
      }
      /// <summary>
      /// Puts the pieces together: ValueStateMachine yields the current World and WhileLoopFactory
      /// turns it into the spawner loop. The factory has the function type that DelayFactory
      /// accepts.
      /// </summary>
      public override FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        var func=new WhileLoopFactory();
        var @this=new ValueStateMachine();
        return new BindWorldStep(func, @this);
      }
    }
    [Serializable]
    internal sealed class DelayFactory : FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> {
      internal DelayFactory(FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func) {
        this.func=func;
      }
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
      /// <summary>
      /// Behaves as DelayStep does: func and the World go straight to Detail.delay.
      /// </summary>
      public override Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config) {
        return Behavior.StateMachine.Detail.delay(func, config);
      }
    }
    [Serializable]
    internal sealed class ShellPlacementCheck : FSharpFunc<Tuple<int, int>, bool> {
      internal ShellPlacementCheck(World world, Geometry.DomainTypes.Vec pos) {
        this.world=world;
        this.pos=pos;
      }
      /// <summary>
      /// The world's Map is read on each Invoke, so changes to the map after construction are seen.
      /// </summary>
      public World world;
      public Geometry.DomainTypes.Vec pos;
      /// <summary>
      /// Tests one cell of a grid around pos. Index (column,row) is shifted by 5, so (5,5) becomes
      /// VecI(0,0) and lies on pos itself. Whatever toVec returns is scaled by 20 before it is added
      /// to pos. The result comes only from WorldMap.traversable at that point, and the world's
      /// units are not consulted.
      /// </summary>
      public override bool Invoke(Tuple<int, int> tupledArg) {
        var column = tupledArg.Item1;
        var row = tupledArg.Item2;
        var map = world.Map;
        Geometry.DomainTypes.Vec offset;
        {
          Geometry.DomainTypes.Vec cell;
          // Example: (7,3) shifts to VecI(2,-2); index 0 gives -5 and index 10 gives +5 on each
          // axis.
          cell = Geometry.DomainTypes.toVec(
            new Common.DomainTypes.VecI(column - 5, row - 5));
          offset = cell * 20.0;
        }
        // The point is passed first and the map second, matching the curried order of traversable.
        var traversable = FSharpFunc
          <Geometry.DomainTypes.Vec, DomainTypes.WorldMap>
          .InvokeFast(Environment.WorldMap.traversable, pos + offset, map);
        return traversable;
      }
    }
    [Serializable]
    internal sealed class GridColumnMapper : FSharpFunc<int, int> {
      internal GridColumnMapper() {
      }
      /// <summary>
      /// Identity map: column indexes pass through unchanged.
      /// </summary>
      public override int Invoke(int x) {
        return x;
      }
    }
    [Serializable]
    internal sealed class GridRowMapper : FSharpFunc<int, int> {
      internal GridRowMapper() {
      }
      /// <summary>
      /// Identity map: row indexes pass through unchanged.
      /// </summary>
      public override int Invoke(int x) {
        return x;
      }
    }
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
    internal sealed class MixedSquadSequence : Microsoft.FSharp.Core.CompilerServices.GeneratedSequenceBase<DomainTypes.IUnit> {
      /// <summary>
      /// stepIndex 0 with current null is the start state that GetFreshEnumerator uses; since the
      /// switch's default branch also catches any value outside 1 to 9, such a value starts at the
      /// first tank too.
      /// </summary>
      public MixedSquadSequence(World world, 
        Unit.Context ctx, 
        Geometry.DomainTypes.Vec pos, 
        int stepIndex, 
        DomainTypes.IUnit current) {
        this.world=world;
        this.ctx=ctx;
        this.pos=pos;
        this.StepIndex=stepIndex;
        this.current=current;
      }
      public World world;
      public Unit.Context ctx;
      public Geometry.DomainTypes.Vec pos;
      /// <summary>
      /// Resume point: a value k from 1 to 8 means k units have been produced so far, and 9 means
      /// finished.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public int StepIndex;
      /// <summary>
      /// The unit made by the latest step, read through LastGenerated; set to null once the
      /// sequence ends.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DomainTypes.IUnit current;
      /// <summary>
      /// Each call moves the sequence one step and returns 1 when a unit was placed in current, or
      /// 0 when the sequence is finished. A fresh enumerator starts at step 0, which falls to the
      /// default branch. The full order is three siegedEnemyTank units at offsets (40,60), (60,-20) and
      /// (-80,0), then five enemy shells, eight units in all. No step ever goes back, so each
      /// enumeration yields every unit exactly once.
      /// </summary>
      public override int GenerateNext(ref IEnumerable<DomainTypes.IUnit> next) {
        switch (this.StepIndex) {
          case 1:
            this.StepIndex=2;
            // Units are created only when their step runs, so each tank receives its siege command
            // as the consumer advances rather than up front.
            this.current=Levels.siegedEnemyTank(this.world, this.ctx, this.pos+Geometry.DomainTypes.vec(60.0, -20.0));
            return 1;
          case 2:
            this.StepIndex=3;
            this.current=Levels.siegedEnemyTank(this.world, this.ctx, this.pos+Geometry.DomainTypes.vec(-80.0, 0.0));
            return 1;
          case 3:
            this.StepIndex=4;
            // The five shells sit at pos plus (20,0), pos minus Vec.xy(20), pos plus (20,-20), pos
            // minus (0,20) and pos minus (0,-20).
            this.current=new Unit.Marine.Shell(this.world, this.pos+new Geometry.DomainTypes.Vec(20D, 0D), DomainTypes.Team.Enemy);
            return 1;
          case 4:
            this.StepIndex=5;
            this.current=new Unit.Marine.Shell(this.world, this.pos-Geometry.Vec.xy(20D), DomainTypes.Team.Enemy);
            return 1;
          case 5:
            this.StepIndex=6;
            this.current=new Unit.Marine.Shell(this.world, this.pos+Geometry.DomainTypes.vec(20D, -20D), DomainTypes.Team.Enemy);
            return 1;
          case 6:
            this.StepIndex=7;
            this.current=new Unit.Marine.Shell(this.world, this.pos-new Geometry.DomainTypes.Vec(0D, 20D), DomainTypes.Team.Enemy);
            return 1;
          case 7:
            this.StepIndex=8;
            this.current=new Unit.Marine.Shell(this.world, this.pos-new Geometry.DomainTypes.Vec(0D, -20D), DomainTypes.Team.Enemy);
            return 1;
          case 8:
            // Step 8 ends the sequence and moves to 9, which keeps returning 0 on any later call.
            this.StepIndex=9;
            this.current=null;
            return 0;
          case 9:
            this.current=null;
            return 0;
          default:
            this.StepIndex=1;
            this.current=Levels.siegedEnemyTank(this.world, this.ctx, this.pos+Geometry.DomainTypes.vec(40.0, 60.0));
            return 1;
        }
      }
      /// <summary>
      /// Jumps straight to the finished state, so a closed enumerator yields nothing more even if
      /// closed mid-sequence.
      /// </summary>
      public override void Close() {
        this.StepIndex=9;
      }
      /// <summary>
      /// Reports false, so the sequence declares no cleanup to run on close.
      /// </summary>
      public override bool CheckClose {
        get {
          return false;
        }
      }
      [System.Diagnostics.DebuggerNonUserCode]
      public override DomainTypes.IUnit LastGenerated {
        get {
          return this.current;
        }
      }
      [System.Diagnostics.DebuggerNonUserCode]
      public override IEnumerator<DomainTypes.IUnit> GetFreshEnumerator() {
        return new Levels.MixedSquadSequence(this.world, this.ctx, this.pos, 0, null);
      }
    }
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
    internal sealed partial class MarineAttackWave : Microsoft.FSharp.Core.CompilerServices.GeneratedSequenceBase<DomainTypes.IUnit> {
      /// <summary>
      /// Stores world, pos, the starting step index and the current unit exactly as given, with no
      /// checks.
      /// </summary>
      public MarineAttackWave(World world, 
        Geometry.DomainTypes.Vec pos, 
        int stepIndex, 
        DomainTypes.IUnit current) {
        this.world=world;
        this.pos=pos;
        this.StepIndex=stepIndex;
        this.current=current;
      }
      public World world;
      public Geometry.DomainTypes.Vec pos;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public int StepIndex;
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DomainTypes.IUnit current;
    }
  }
}
