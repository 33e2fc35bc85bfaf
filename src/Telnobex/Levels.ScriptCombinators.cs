/*
 * Builds a scripted camera sequence out of hand-written F# closures over the state machine
 * combinators. LerpCameraStep, when given unit, emits a LerpCamera effect for its stored position
 * and combines it with a delayed step. That delayed step passes WaitHalfSecondFactory to delay
 * along with the config, and the factory binds a 0.5 second waitFor to LerpCameraDoneStep through
 * BindClosure. Every step maps the config A to a StateMachine with a unit result, world W and
 * GlobalEffect, so the pieces plug directly into bind, combine and delay. Continuations are stored
 * as unit-taking factories and are only invoked from inside the combinator calls, never when the
 * wrapper objects are created.
 */
using FSharpPlus;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static Telnobex.Behavior.StateMachine.Detail;
using static Telnobex.Behavior.StateMachine;
using Telnobex.Geometry;
using FUnit = Microsoft.FSharp.Core.Unit;

namespace Telnobex {
  public static partial class Levels {

    internal sealed partial class BindClosure<A, W>
      : FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>
      where W : Telnobex.Behavior.DomainTypes.IWithDt {
      /// <summary>
      /// Continuation factory, handed unchanged to bind together with the machine field.
      /// </summary>
      public FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>> func;
      public FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>> machine;
      internal BindClosure(FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>> func, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>> machine) { this.func = func; this.machine = machine; }

      /// <summary>
      /// Each call forwards the same stored func and machine with the incoming config, so one
      /// closure can be invoked for many configs.
      /// </summary>
      public override Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect> Invoke(A config) =>
        bind<FUnit, A, FUnit, W, GlobalEffect>(func, machine, config);
    }

    /// <summary>
    /// Yields a step that waits 0.5 seconds and then binds to LerpCameraDoneStep, ending the scripted
    /// sequence.
    /// </summary>
    internal sealed class WaitHalfSecondFactory<A, W>
      : FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>>
      where W : Telnobex.Behavior.DomainTypes.IWithDt {

      public override FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>> Invoke(FUnit unitVar) {
        // A new LerpCameraDoneStep is created on every Invoke, so no instance is shared between
        // calls.
        FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>> rest =
          new LerpCameraDoneStep<A, W>();
        // W is constrained to IWithDt so that waitFor can be instantiated with it.
        var wait = waitFor<A, W, GlobalEffect>(0.5);
        return new BindClosure<A, W>(rest, wait);
      }
    }

    /// <summary>
    /// Defers a continuation factory: Invoke passes the stored factory and the config to delay
    /// instead of calling the factory itself.
    /// </summary>
    internal sealed class DelayedHalfSecondWaitStep<A, W>
      : FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>
      where W : Telnobex.Behavior.DomainTypes.IWithDt {
      public FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>> func;

      internal DelayedHalfSecondWaitStep(FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>> func) {
        this.func = func;
      }

      public override Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect> Invoke(A config) =>
        delay<A, FUnit, W, GlobalEffect>(func, config);
    }

    internal sealed class LerpCameraStep<A, W>
      : FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>>
      where W : Telnobex.Behavior.DomainTypes.IWithDt {
      /// <summary>
      /// Target position carried into the LerpCamera effect, set once by the constructor.
      /// </summary>
      public Telnobex.Geometry.DomainTypes.Vec pos;

      internal LerpCameraStep(Telnobex.Geometry.DomainTypes.Vec pos) {
        this.pos = pos;
      }

      public override FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>> Invoke(FUnit unitVar) {
        // The effect step is the first argument to combine and the deferred half-second wait is
        // the second.
        var lerp = new EffectStep<A, W>(GlobalEffect.NewLerpCamera(pos));
        FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>> then =
          new WaitHalfSecondFactory<A, W>();
        return combine<A, W, GlobalEffect, FUnit>(lerp, new DelayedHalfSecondWaitStep<A, W>(then));
      }
    }

    /// <summary>
    /// Same shape as DelayedHalfSecondWaitStep: it stores any continuation factory and routes it
    /// through delay with the config on each Invoke.
    /// </summary>
    internal sealed class DeferredStep<A, W>
      : FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>
      where W : Telnobex.Behavior.DomainTypes.IWithDt {
      public FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>> func;

      internal DeferredStep(FSharpFunc<FUnit, FSharpFunc<A, Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect>>> func) {
        this.func = func;
      }

      public override Telnobex.Behavior.DomainTypes.StateMachine<FUnit, W, GlobalEffect> Invoke(A config) =>
        delay<A, FUnit, W, GlobalEffect>(func, config);
    }

    /// <summary>
    /// True only for instances of Telnobex.Unit.Marine.Shell; a null unit gives false because the type
    /// test fails.
    /// </summary>
    internal sealed class ShellUnitPredicate : FSharpFunc<DomainTypes.IUnit, bool> {
      public override bool Invoke(DomainTypes.IUnit unit) =>
        unit is Telnobex.Unit.Marine.Shell;
    }

  }
  }
