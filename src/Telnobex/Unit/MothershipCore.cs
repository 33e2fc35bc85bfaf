/*
 * Holds a mothership's state as one immutable record: its AI state machine, health, flying body,
 * build queue, two optional rally points, spinning actor and unit queue. The constructor fills the
 * eight backing fields once, and each field is read through a matching property. The class also
 * implements IWithQueue by pairing its current queue with a MothershipQueueSource over itself, so
 * queue logic can reach both the queue and its owner.
 */
using System;
using AI = Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.Unit.UnitAi.IContext, Telnobex.Unit.MothershipAI.Action>;
using Option = Microsoft.FSharp.Core.FSharpOption<Telnobex.Geometry.DomainTypes.Vec>;
using FlyingBody = Telnobex.Behavior.DomainTypes.FlyingBody;
using BuildQueue = Telnobex.Behavior.DomainTypes.BuildQueue;
using SpinningActor = Telnobex.Presentation.DomainTypes.SpinningActor;
using Targets = Telnobex.Unit.Component.DomainTypes.Proxy<Telnobex.Unit.MothershipCore, Telnobex.Unit.Component.DomainTypes.Queue>;
using static Telnobex.Unit.Component.DomainTypes;

namespace Telnobex.Unit
{
/// <summary>
/// Serializable record type; the class has no setters, so new state means constructing a new
/// instance.
/// </summary>
[Serializable]
public sealed class MothershipCore : IWithQueue<MothershipCore>
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal AI stateMachine;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int hitPoints;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal FlyingBody flyingBody;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal BuildQueue buildOrders;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Option rallyTarget;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Option workerRally;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SpinningActor spinningActor;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Queue unitQueue;
    /// <summary>
    /// The CompilationMapping indices 0 to 7 record this field order for F# reflection and
    /// printing.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
    public AI Ai
    {
        get
        {
            return this.stateMachine;
        }
    }
    
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
    public int Health
    {
        get
        {
            return this.hitPoints;
        }
    }
    
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
    public FlyingBody Body
    {
        get
        {
            return this.flyingBody;
        }
    }
    
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
    public BuildQueue BuildQueue
    {
        get
        {
            return this.buildOrders;
        }
    }
    
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 4)]
    public Option RallyPoint
    {
        get
        {
            return this.rallyTarget;
        }
    }
    
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 5)]
    public Option WorkerRallyPoint
    {
        get
        {
            return this.workerRally;
        }
    }
    
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 6)]
    public SpinningActor Actor
    {
        get
        {
            return this.spinningActor;
        }
    }
    
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Field, 7)]
    public Queue Queue
    {
        get
        {
            return this.unitQueue;
        }
    }
    
    /// <summary>
    /// The parameter order matches the field indices 0 to 7 declared on the properties.
    /// </summary>
    public MothershipCore(AI ai,int health,FlyingBody body,BuildQueue buildQueue,Option rallyPoint,Option workerRallyPoint,SpinningActor actor,Queue queue)
    {
        this.stateMachine = ai;
        this.hitPoints = health;
        this.flyingBody = body;
        this.buildOrders = buildQueue;
        this.rallyTarget = rallyPoint;
        this.workerRally = workerRallyPoint;
        this.spinningActor = actor;
        this.unitQueue = queue;
    }
    
    public override string ToString()
    {
        // Formats the whole record with F# structured "%+A" printing, which includes field names.
        return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<Microsoft.FSharp.Core.FSharpFunc<MothershipCore, string>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<MothershipCore, string>, Microsoft.FSharp.Core.Unit, string, string, MothershipCore>("%+A")).Invoke(this);
    }
    
    Targets IWithQueue<MothershipCore>.Queue
    {
        get
        {
            // A new proxy is built on every read. It captures this instance and its queue as they
            // are when the property is read.
            return new Targets(new App.Spawning.MothershipAiStatics.MothershipQueueSource(this), this.unitQueue);
        }
    }
    
}
}
