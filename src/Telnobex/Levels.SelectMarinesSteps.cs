using System;
using Microsoft.FSharp.Core;
namespace Telnobex
{
  public static partial class Levels
  {
    /// <summary>
    /// Final step of this chain: on a unit input it builds a four-pass loop of DelayedVolleyStep
    /// and combines it with AttackMoveBillboardStep through CombineWithContinuation, handing every
    /// captured value on to that continuation.
    /// </summary>
    [global::System.Serializable]
internal sealed class RunLoopThenContinue : FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
{
/// <summary>
/// Not used by this step directly; it is only forwarded to AttackMoveBillboardStep.
/// </summary>
public global::Telnobex.Common.DomainTypes.IRandom random;
/// <summary>
/// Maps a UIFilter to a machine yielding a new UIFilter; the same function reference is carried
/// unchanged through every step, so AttackMoveBillboardStep receives exactly the function
/// CompleteWithFilter invoked earlier.
/// </summary>
public FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public World world;
/// <summary>
/// Its Pos anchored the shell burst in MoveIndicatorAndContinue; here it is handed to every
/// DelayedVolleyStep pass and to the continuation.
/// </summary>
public global::Telnobex.Unit.Indicator indicator;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public global::Telnobex.DomainTypes.UIFilter filter;
/// <summary>
/// Only stores the captured values; the loop and continuation objects are created in Invoke, so
/// each invocation builds fresh ones.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal RunLoopThenContinue(global::Telnobex.Common.DomainTypes.IRandom random, FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete, World world, global::Telnobex.Unit.Indicator indicator, global::Telnobex.DomainTypes.UIFilter filter) : base()
{
this.random = random;
this.complete = complete;
this.world = world;
this.indicator = indicator;
this.filter = filter;
}
/// <summary>
/// unitVar carries no data; it is the unit result of the shell-burst machine, which
/// SequenceFirstStep's bind passes in.
/// </summary>
public override FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
{
FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> loop;
// RangeInt32(0, 1, 3) is the inclusive F# range 0, 1, 2, 3, so forLoop runs DelayedVolleyStep four
// times; an upper bound of n would give n + 1 passes, and a step of 2 would give only 0 and 2.
loop = global::Telnobex.Behavior.StateMachine.Detail.forLoop<int, World, global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(global::Microsoft.FSharp.Core.Operators.OperatorIntrinsics.RangeInt32(0, 1, 3), new global::Telnobex.Levels.DelayedVolleyStep(world, indicator));
FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> continuation;
continuation = new global::Telnobex.Levels.AttackMoveBillboardStep(random, complete, world, indicator, filter);
// Both the loop and the wrapped AttackMoveBillboardStep work on unit results, so no value flows
// from the loop into the continuation; only the captured fields carry data forward.
return global::Telnobex.Behavior.StateMachine.Detail.combine<World, ScriptState, GlobalEffect, global::Microsoft.FSharp.Core.Unit>(loop, new global::Telnobex.Levels.CombineWithContinuation(continuation));
}

}

[global::System.Serializable]
internal sealed class SequenceFirstStep : FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
{
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this;
/// <summary>
/// Stores both functions without calling either; nothing runs until Invoke receives a World.
/// </summary>
internal SequenceFirstStep(FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }
public override global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
{
return global::Telnobex.Behavior.StateMachine.Detail.bind<global::Microsoft.FSharp.Core.Unit, World, global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, this.@this, config);
}

}

/// <summary>
/// Runs after the second wait: it creates the shell burst machine and returns a sequence whose
/// continuation is the loop step.
/// </summary>
[global::System.Serializable]
internal sealed class MoveIndicatorAndContinue : FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
{
/// <summary>
/// Forwarded unchanged to RunLoopThenContinue; this step draws nothing from it.
/// </summary>
public global::Telnobex.Common.DomainTypes.IRandom random;
public FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public World world;
public global::Telnobex.Unit.Indicator indicator;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public global::Telnobex.DomainTypes.UIFilter filter;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal MoveIndicatorAndContinue(global::Telnobex.Common.DomainTypes.IRandom random, FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete, World world, global::Telnobex.Unit.Indicator indicator, global::Telnobex.DomainTypes.UIFilter filter) : base()
{
this.random = random;
this.complete = complete;
this.world = world;
this.indicator = indicator;
this.filter = filter;
}
public override FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
{
FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> next;
// next is constructed before first but runs after it, because SequenceFirstStep binds first ahead
// of next.
next = new global::Telnobex.Levels.RunLoopThenContinue(random, complete, world, indicator, filter);
FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> first;
// The offset (500, 100) is added to indicator.Pos as read when Invoke runs, not when the chain was
// built; an indicator at (200, 300) puts the burst at (700, 400).
first = global::Telnobex.Levels.CreateShellBurst<World, ScriptState>(indicator.Pos + global::Telnobex.Geometry.DomainTypes.vec(500d, 100d));
return new global::Telnobex.Levels.SequenceFirstStep(next, first);
}

}

/// <summary>
/// Bind wrapper pairing the second wait with MoveIndicatorAndContinue; identical in shape to
/// SequenceFirstStep, differing only in the machines it is given.
/// </summary>
[global::System.Serializable]
internal sealed class SequenceSecondStep : FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
{
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this;
/// <summary>
/// Keeps the pair for later; bind is only called once a World arrives in Invoke.
/// </summary>
internal SequenceSecondStep(FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }
/// <summary>
/// Passes config through so the wait and the following shell-burst step both run against the World
/// being driven.
/// </summary>
public override global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
{
return global::Telnobex.Behavior.StateMachine.Detail.bind<global::Microsoft.FSharp.Core.Unit, World, global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, this.@this, config);
}

}

/// <summary>
/// Continuation that receives the UIFilter yielded by complete; it holds no filter field, because
/// the filter arrives as the Invoke argument and is then stored in MoveIndicatorAndContinue.
/// </summary>
[global::System.Serializable]
internal sealed class WaitOneSecondThen : FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
{
/// <summary>
/// Passed through to MoveIndicatorAndContinue and onward to RunLoopThenContinue; unused here.
/// </summary>
public global::Telnobex.Common.DomainTypes.IRandom random;
public FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public World world;
public global::Telnobex.Unit.Indicator indicator;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal WaitOneSecondThen(global::Telnobex.Common.DomainTypes.IRandom random, FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete, World world, global::Telnobex.Unit.Indicator indicator) : base()
{
this.random = random;
this.complete = complete;
this.world = world;
this.indicator = indicator;
}
/// <summary>
/// filter here is the result of complete.Invoke in CompleteWithFilter, so every later step sees
/// that filter rather than the objective step's one.
/// </summary>
public override FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(global::Telnobex.DomainTypes.UIFilter filter)
{
FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> next;
next = new global::Telnobex.Levels.MoveIndicatorAndContinue(random, complete, world, indicator, filter);
FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> first;
// waitFor is given 1d, the same amount as the initial wait in IndicatorHintStep; changing one does
// not change the other.
first = global::Telnobex.Behavior.StateMachine.waitFor<World, ScriptState, GlobalEffect>(1d);
return new global::Telnobex.Levels.SequenceSecondStep(next, first);
}

}

/// <summary>
/// Bind wrapper whose first machine yields a UIFilter instead of unit; bind hands that filter to
/// WaitOneSecondThen as its argument.
/// </summary>
[global::System.Serializable]
internal sealed class FilterThenState : FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
{
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this;
internal FilterThenState(FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }
/// <summary>
/// config is passed straight to bind, so complete's machine and the waiting step share the same
/// World.
/// </summary>
public override global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
{
return global::Telnobex.Behavior.StateMachine.Detail.bind<global::Telnobex.DomainTypes.UIFilter, World, global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, this.@this, config);
}

}

/// <summary>
/// Runs once the five-unit selection check has passed: it calls complete on the filter left by the
/// objective step and chains the result into the second wait.
/// </summary>
[global::System.Serializable]
internal sealed class CompleteWithFilter : FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
{
public global::Telnobex.Common.DomainTypes.IRandom random;
public FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public World world;
public global::Telnobex.Unit.Indicator indicator;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public global::Telnobex.DomainTypes.UIFilter filter;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal CompleteWithFilter(global::Telnobex.Common.DomainTypes.IRandom random, FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete, World world, global::Telnobex.Unit.Indicator indicator, global::Telnobex.DomainTypes.UIFilter filter) : base()
{
this.random = random;
this.complete = complete;
this.world = world;
this.indicator = indicator;
this.filter = filter;
}
public override FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
{
FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> next;
// WaitOneSecondThen is built without a filter because bind will pass it the filter complete
// produces.
next = new global::Telnobex.Levels.WaitOneSecondThen(random, complete, world, indicator);
FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>> first;
// complete.Invoke(filter) only fixes the filter; the result still awaits a World, which
// FilterThenState supplies through bind.
first = complete.Invoke(filter);
return new global::Telnobex.Levels.FilterThenState(next, first);
}

}

/// <summary>
/// Predicate for waitUntil; it reads the human player's selection from the captured world and
/// ignores the ScriptState argument.
/// </summary>
[global::System.Serializable]
internal sealed class HasFiveMarines : FSharpFunc<ScriptState, bool>
{
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public World world;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal HasFiveMarines(World world) : base()
{
this.world = world;
}
/// <summary>
/// state is not consulted; the result depends only on world.HumanPlayer at the moment of the call.
/// </summary>
public override bool Invoke(ScriptState state)
{
HumanPlayer player = world.HumanPlayer;
// Passes only while exactly five entries are in player.self.selection.unitList; a sixth entry keeps the wait
// from ending just as surely as a fourth does.
return player.self.selection.unitList.Length == 5;
}

}

/// <summary>
/// Bind wrapper pairing the selection wait with CompleteWithFilter, so complete runs only after the
/// predicate has passed.
/// </summary>
[global::System.Serializable]
internal sealed class SequenceThirdStep : FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
{
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this;
internal SequenceThirdStep(FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }
/// <summary>
/// The World given here reaches waitUntil, but HasFiveMarines still checks its own captured world
/// rather than this one.
/// </summary>
public override global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
{
return global::Telnobex.Behavior.StateMachine.Detail.bind<global::Microsoft.FSharp.Core.Unit, World, global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, this.@this, config);
}

}

/// <summary>
/// Continuation of the objective step: it receives the updated filter, places a billboard with the
/// drag-select hint, then waits for the five-unit selection before moving on.
/// </summary>
[global::System.Serializable]
internal sealed class ShowDragHint : FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
{
public global::Telnobex.Common.DomainTypes.IRandom random;
/// <summary>
/// Base position for the billboard text; passed down unchanged from IndicatorHintStep and not
/// forwarded past this step.
/// </summary>
public global::Telnobex.Geometry.DomainTypes.Vec pos;
public FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public World world;
public global::Telnobex.Unit.Indicator indicator;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal ShowDragHint(global::Telnobex.Common.DomainTypes.IRandom random, global::Telnobex.Geometry.DomainTypes.Vec pos, FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete, World world, global::Telnobex.Unit.Indicator indicator) : base()
{
this.random = random;
this.pos = pos;
this.complete = complete;
this.world = world;
this.indicator = indicator;
}
/// <summary>
/// filter is the objective machine's result, so CompleteWithFilter receives the filter that
/// includes the objective change.
/// </summary>
public override FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(global::Telnobex.DomainTypes.UIFilter filter)
{
World owner;
global::Telnobex.Unit.Billboard billboard;
// owner is the captured world; the billboard gets it as its owner and is then added to that same
// world.
owner = world;
// The text sits at pos + (250, -100); pos at (100, 200) puts it at (350, 100). The \n splits the
// text into two lines.
billboard = new global::Telnobex.Unit.Billboard(owner, pos + global::Telnobex.Geometry.DomainTypes.vec(250d, -100d), "Left click drag\n - select many");
// The Add happens inside Invoke, when bind applies this continuation to the objective's filter,
// before the returned function has received any World.
world.Add(billboard);
FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> next;
next = new global::Telnobex.Levels.CompleteWithFilter(random, complete, world, indicator, filter);
FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> first;
// waitUntil polls HasFiveMarines built on the same world the billboard was just added to.
first = global::Telnobex.Behavior.StateMachine.waitUntil<ScriptState, World, GlobalEffect>(new global::Telnobex.Levels.HasFiveMarines(world));
return new global::Telnobex.Levels.SequenceThirdStep(next, first);
}

}

/// <summary>
/// Bind wrapper feeding the UIFilter from the objective machine into ShowDragHint as its argument.
/// </summary>
[global::System.Serializable]
internal sealed class FilterSequenceStep : FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
{
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this;
/// <summary>
/// Stores the objective machine and its continuation; their filter types must agree because bind
/// passes the one's result straight to the other.
/// </summary>
internal FilterSequenceStep(FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }
/// <summary>
/// config is handed to bind so the objective machine and the billboard step run against the same
/// World.
/// </summary>
public override global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
{
return global::Telnobex.Behavior.StateMachine.Detail.bind<global::Telnobex.DomainTypes.UIFilter, World, global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, this.@this, config);
}

}

/// <summary>
/// Runs after the initial wait: it applies the "Select all marines" objective to the incoming
/// filter and chains ShowDragHint after it.
/// </summary>
[global::System.Serializable]
internal sealed class ShowSelectAllHint : FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
{
public global::Telnobex.Common.DomainTypes.IRandom random;
public global::Telnobex.Geometry.DomainTypes.Vec pos;
public FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public World world;
public global::Telnobex.Unit.Indicator indicator;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public global::Telnobex.DomainTypes.UIFilter filter;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal ShowSelectAllHint(global::Telnobex.Common.DomainTypes.IRandom random, global::Telnobex.Geometry.DomainTypes.Vec pos, FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete, World world, global::Telnobex.Unit.Indicator indicator, global::Telnobex.DomainTypes.UIFilter filter) : base()
{
this.random = random;
this.pos = pos;
this.complete = complete;
this.world = world;
this.indicator = indicator;
this.filter = filter;
}
public override FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
{
FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> next;
// ShowDragHint is not given filter here, since bind will pass it the filter the objective machine
// yields.
next = new global::Telnobex.Levels.ShowDragHint(random, pos, complete, world, indicator);
FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>> first;
// CreateObjectiveFilter returns a function over UIFilter; applying it to filter gives a machine
// that yields the updated filter.
first = global::Telnobex.Levels.CreateObjectiveFilter<World, ScriptState>("Select all marines").Invoke(filter);
return new global::Telnobex.Levels.FilterSequenceStep(next, first);
}

}

/// <summary>
/// Bind wrapper pairing the initial wait with ShowSelectAllHint, so the objective text only appears
/// after the wait completes.
/// </summary>
[global::System.Serializable]
internal sealed class SequenceFourthStep : FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
{
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this;
/// <summary>
/// Holds the pair until a World arrives; constructing it has no effect on the game.
/// </summary>
internal SequenceFourthStep(FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> @this) { this.func = func; this.@this = @this; }
public override global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> Invoke(World config)
{
return global::Telnobex.Behavior.StateMachine.Detail.bind<global::Microsoft.FSharp.Core.Unit, World, global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(func, this.@this, config);
}

}

/// <summary>
/// Earliest step in this chain: on a unit input it waits, then moves on to the objective step,
/// passing along all six captured values.
/// </summary>
[global::System.Serializable]
internal sealed class IndicatorHintStep : FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>
{
public global::Telnobex.Common.DomainTypes.IRandom random;
/// <summary>
/// Position from which the billboard offset is later measured; stored here only to be forwarded.
/// </summary>
public global::Telnobex.Geometry.DomainTypes.Vec pos;
public FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public World world;
public global::Telnobex.Unit.Indicator indicator;
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public global::Telnobex.DomainTypes.UIFilter filter;
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
internal IndicatorHintStep(global::Telnobex.Common.DomainTypes.IRandom random, global::Telnobex.Geometry.DomainTypes.Vec pos, FSharpFunc<global::Telnobex.DomainTypes.UIFilter, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Telnobex.DomainTypes.UIFilter, ScriptState, GlobalEffect>>> complete, World world, global::Telnobex.Unit.Indicator indicator, global::Telnobex.DomainTypes.UIFilter filter) : base()
{
this.random = random;
this.pos = pos;
this.complete = complete;
this.world = world;
this.indicator = indicator;
this.filter = filter;
}
public override FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
{
FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> next;
// The values go to ShowSelectAllHint unchanged; this step itself only uses them to build next.
next = new global::Telnobex.Levels.ShowSelectAllHint(random, pos, complete, world, indicator, filter);
FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> first;
// waitFor with 1d, giving a pause before the objective is set; the same wait machine is not reused
// by the later wait.
first = global::Telnobex.Behavior.StateMachine.waitFor<World, ScriptState, GlobalEffect>(1d);
return new global::Telnobex.Levels.SequenceFourthStep(next, first);
}

}

[global::System.Serializable]
internal sealed partial class DelayedIndicatorHintStep : FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>
{
/// <summary>
/// Continuation field of this bind wrapper: it takes the unit result of the preceding machine and
/// returns the next World-to-machine function.
/// </summary>
[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
public FSharpFunc<global::Microsoft.FSharp.Core.Unit, FSharpFunc<World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> func;
}

  }
}
