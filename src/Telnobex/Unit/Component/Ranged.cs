/*
 * Drives a ranged flying unit each tick: its AI state machine, weapon and particle cooldowns,
 * movement, firing and trail particles. update steps the AI, ticks the weapon cooldown, moves the
 * body and emits trail particles. It then folds the AI's actions through apply, which fires via
 * ProjectileLauncher when a foe is in range, consumes queued commands or steers the body. Player
 * commands enter through command, which hands perform to Queue.command. The nested FSharpFunc
 * classes are closures that let these functions be passed to F# modules such as
 * CooldownCoreModule, Queue and SeqModule.
 */
using System;
using Telnobex.Behavior;
using Telnobex.Environment;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Graphics;
using Color = Microsoft.Xna.Framework.Color;

namespace Telnobex.Unit.Component
{
  public static partial class Ranged
  {
    public static T perform<T>(Common.DomainTypes.Ability action, Geometry.DomainTypes.Vec pos, T core) where T : DomainTypes.IRanged<T>
    {
      // Only tags 0, 1 and 7 change anything; every other ability returns core unchanged.
      switch (action.Tag)
      {
        case 0:
          // Tag 0 replaces the AI state with a move toward pos built from RangedAI.config; the
          // body is left as it is.
          return core.Ai.setter.Invoke(UnitAi.move<DomainTypes.RangedAI.Action, UnitAi.Context>(pos).Invoke(DomainTypes.RangedAI.config));
        case 1:
          DomainTypes.Proxy<T, Behavior.DomainTypes.FlyingBody> body = core.Body;
          // Tag 1 first stops the body, then sets the AI on the stopped core, so the body change
          // is kept in the returned value.
          T stopped = body.setter.Invoke(FlyingBody.stop(body.Get));
          return stopped.Ai.setter.Invoke(UnitAi.seekPassively<DomainTypes.RangedAI.Action, UnitAi.Context>().Invoke(DomainTypes.RangedAI.config));
        case 7:
          // Tag 7 works like tag 0 but builds an attack-move toward pos.
          return core.Ai.setter.Invoke(UnitAi.attackMove<DomainTypes.RangedAI.Action, UnitAi.Context>(pos).Invoke(DomainTypes.RangedAI.config));
        default:
          return core;
      }
    }
    
    public static T apply<T>(Telnobex.DomainTypes.IContext ctx, DomainTypes.RangedAI.Action action, T core) where T : DomainTypes.IRanged<T>, DomainTypes.IWithBuffs<T>, DomainTypes.IWithProjectileLauncher<T>, DomainTypes.IWithQueue<T>
    {
      DomainTypes.RangedAI.Action action1 = action;
      // Attack, _Consume and GoTo are tested in that order; anything reaching the final cast is
      // handled as GoTo.
      if (action1 is DomainTypes.RangedAI.Action.Attack)
      {
        DomainTypes.RangedAI.Action.Attack attack = (DomainTypes.RangedAI.Action.Attack) action;
        Telnobex.DomainTypes.IUnit foe = attack.item;
        Behavior.DomainTypes.FlyingBody bodyCore = core.Body.Get;
        Telnobex.DomainTypes.IUnit index = bodyCore.thisUnit;
        double num = Buffs.rangeBuff<T>(core);
        // Reach is the unit's own Range plus the range buff: Range 200 and a buff of 50 test
        // against 250. A foe outside it leaves core untouched, so the unit neither fires nor moves
        // toward it here.
        if (Unit.inRange(foe, index.Range + num, index))
        {
          // The launcher runs before hold, and hold is applied to the launcher's result, so both
          // the cooldown change and the held body end up in the returned core.
          T @this = ProjectileLauncher.update<T>(ctx, foe, core);
          DomainTypes.Proxy<T, Behavior.DomainTypes.FlyingBody> body = @this.Body;
          Behavior.DomainTypes.FlyingBody held = FlyingBody.hold(body.Get);
          return body.setter.Invoke(held);
        }
    
        return core;
      }
    
      if (action1 is DomainTypes.RangedAI.Action._Consume)
      {
        // PerformInvoker hands perform to Queue.consume as a three-argument closure.
        return Queue.consume<T>(new PerformInvoker<T>(), core);
      }
    
      DomainTypes.RangedAI.Action.GoTo goTo = (DomainTypes.RangedAI.Action.GoTo) action;
      Geometry.DomainTypes.Vec item = goTo.item;
      DomainTypes.Proxy<T, Behavior.DomainTypes.FlyingBody> body1 = core.Body;
      // GoTo only steers the body; the AI state is not touched.
      Behavior.DomainTypes.FlyingBody moving = FlyingBody.goTo(item, body1.Get);
      return body1.setter.Invoke(moving);
    }
    
    public static T spawnParticles<T>(Telnobex.DomainTypes.IContext ctx, Telnobex.DomainTypes.IWorld world, T core) where T : DomainTypes.IRanged<T>
    {
      Behavior.DomainTypes.FlyingBody bodyCore = core.Body.Get;
      // Trail particles are considered only while the body's speed is at least 5.0 and the unit is
      // visible. Otherwise the particle cooldown is not advanced either, so it stays frozen.
      if (bodyCore.speed >= 5.0 && Telnobex.Environment.World.isUnitVisible(bodyCore.thisUnit, world))
      {
        DomainTypes.Proxy<T, CooldownCore> particleCooldown = core.ParticleCooldown;
        
        double dt = ctx.Dt;
        FSharpFunc<CooldownCore, CooldownCore> func1 = new CooldownAdvance(dt);
        
        FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> producer = new ParticleEmitter<T>(ctx, core, bodyCore);
        FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>> func2 = new ProducerStep(producer);
        // The particle cooldown is first advanced by dt, then triggered with the emitter.
        // ParticleEmitter captures core and bodyCore as they were read on entry.
        FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>> func3 = new ComposedCooldown(func1, func2);
        FSharpFunc<CooldownCore, CooldownCore> func4 = new CooldownResult(func3);
        
        // CooldownResult drops the trigger's option, so emitted particles reach the game only
        // through ctx.Yield.
        return particleCooldown.setter.Invoke(func4.Invoke(particleCooldown.Get));
      }
      
      return core;
    }

    /// <summary>
    /// Hands a player command to Queue.command; no ability counts as immediate for these units.
    /// </summary>
    public static FSharpFunc<T, T> command<T>(Common.DomainTypes.AbilityScheduling scheduling, Common.DomainTypes.Ability action, Geometry.DomainTypes.Vec pos) where T : DomainTypes.IRanged<T>, DomainTypes.IWithQueue<T>
    {
      return new ScheduledPerform<T>(scheduling, action, pos, new ImmediateCheck(), new PerformClosure<T>());
    }

    /// <summary>
    /// One tick: the AI steps first, then the weapon cooldown and the body advance and the trail
    /// particles are emitted; the AI's actions are then applied in order to that core. The
    /// actions are handed back as well.
    /// </summary>
    public static Tuple<T, Microsoft.FSharp.Collections.FSharpList<DomainTypes.RangedAI.Action>> update<T>(Telnobex.DomainTypes.IContext ctx, Telnobex.DomainTypes.IWorld world, T core) where T : DomainTypes.IRanged<T>, DomainTypes.IWithBuffs<T>, DomainTypes.IWithProjectileLauncher<T>, DomainTypes.IWithQueue<T>
    {
      // The AI context carries this tick's dt, the world, the random source and the unit itself,
      // read from the body before anything changes.
      UnitAi.Context aiContext = new UnitAi.Context(ctx.Dt, world, ctx.Random, core.Body.Get.thisUnit);
      Tuple<Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.Context, DomainTypes.RangedAI.Action>, Microsoft.FSharp.Collections.FSharpList<DomainTypes.RangedAI.Action>> stepped =
        StateMachine.step<UnitAi.Context, Microsoft.FSharp.Core.Unit, DomainTypes.RangedAI.Action>().Invoke(aiContext).Invoke(core.Ai.Get);
      // The new AI state is stored first, so every later step works on a core that already holds
      // it.
      T withAi = core.Ai.setter.Invoke(stepped.Item1);
      // The cast selects IRanged's Cooldown member; this weapon cooldown advances every tick,
      // whether or not an attack follows.
      DomainTypes.Proxy<T, CooldownCore> cooldown = ((DomainTypes.IRanged<T>)withAi).Cooldown;
      T ticked = cooldown.setter.Invoke(new CooldownTick(ctx.Dt).Invoke(cooldown.Get));
      DomainTypes.Proxy<T, Behavior.DomainTypes.FlyingBody> body = ticked.Body;
      // UpdateInfo is built from the same dt and random source as the AI context.
      T moved = body.setter.Invoke(new BodyUpdater(world, new Common.DomainTypes.UpdateInfo(ctx.Dt, ctx.Random)).Invoke(body.Get));
      // The fold starts from the moved core with particles already emitted, so Attack range checks
      // and GoTo steering in this tick act on the updated body. Actions are applied in list order,
      // each to the previous result.
      T result = Microsoft.FSharp.Collections.SeqModule.Fold<DomainTypes.RangedAI.Action, T>(new ActionApplier<T>(ctx), spawnParticles<T>(ctx, world, moved), stepped.Item2);
      return new Tuple<T, Microsoft.FSharp.Collections.FSharpList<DomainTypes.RangedAI.Action>>(result, stepped.Item2);
    }

    internal sealed partial class ImmediateCheck : FSharpFunc<Common.DomainTypes.Ability, bool>
    {
      internal ImmediateCheck()
      {
      }

      public override bool Invoke(Common.DomainTypes.Ability _arg1)
      {
        return false;
      }
    }

    internal sealed partial class PerformClosure<T> : OptimizedClosures.FSharpFunc<Common.DomainTypes.Ability, Geometry.DomainTypes.Vec, T, T> where T : DomainTypes.IRanged<T>, DomainTypes.IWithQueue<T>
    {
      internal PerformClosure()
      {
      }

      /// <summary>
      /// As an OptimizedClosures three-argument closure, it is also a curried
      /// FSharpFunc&lt;Ability, FSharpFunc&lt;Vec, FSharpFunc&lt;T, T&gt;&gt;&gt;, the shape
      /// Queue.command takes for perform.
      /// </summary>
      public override T Invoke(Common.DomainTypes.Ability action, Geometry.DomainTypes.Vec pos, T core)
      {
        return perform<T>(action, pos, core);
      }
    }

    internal sealed partial class ScheduledPerform<T> : FSharpFunc<T, T> where T : DomainTypes.IRanged<T>, DomainTypes.IWithQueue<T>
    {
      public Common.DomainTypes.AbilityScheduling Scheduling;
      public Common.DomainTypes.Ability Action;
      public Geometry.DomainTypes.Vec Position;
      public FSharpFunc<Common.DomainTypes.Ability, bool> isImmediate;
      public FSharpFunc<Common.DomainTypes.Ability, FSharpFunc<Geometry.DomainTypes.Vec, FSharpFunc<T, T>>> perform;

      internal ScheduledPerform(Common.DomainTypes.AbilityScheduling scheduling, Common.DomainTypes.Ability action, Geometry.DomainTypes.Vec position, FSharpFunc<Common.DomainTypes.Ability, bool> isImmediate, FSharpFunc<Common.DomainTypes.Ability, FSharpFunc<Geometry.DomainTypes.Vec, FSharpFunc<T, T>>> perform)
      {
        this.Scheduling = scheduling;
        this.Action = action;
        this.Position = position;
        this.isImmediate = isImmediate;
        this.perform = perform;
      }

      public override T Invoke(T core)
      {
        // Nothing runs until the returned closure is applied to a core. The scheduling, ability
        // and position captured in command are then passed on with that core.
        return Queue.command<T>(isImmediate, perform, Scheduling, Action, Position, core);
      }
    }

    internal sealed class PerformInvoker<T> : OptimizedClosures.FSharpFunc<Common.DomainTypes.Ability, Geometry.DomainTypes.Vec, T, T> where T : DomainTypes.IRanged<T>, DomainTypes.IWithBuffs<T>, DomainTypes.IWithProjectileLauncher<T>, DomainTypes.IWithQueue<T>
    {
      internal PerformInvoker()
      {
      }

      public override T Invoke(Common.DomainTypes.Ability action, Geometry.DomainTypes.Vec pos, T core)
      {
        // Same forwarding as PerformClosure, under the wider constraints that apply needs when it
        // hands this to Queue.consume.
        return perform<T>(action, pos, core);
      }
    }

    internal sealed partial class CooldownAdvance : FSharpFunc<CooldownCore, CooldownCore>
    {
      public double dt;

      internal CooldownAdvance(double dt)
      {
        this.dt = dt;
      }

      public override CooldownCore Invoke(CooldownCore x)
      {
        // Advances the particle cooldown by the captured dt before ComposedCooldown triggers it.
        return CooldownCoreModule.update(dt, x);
      }
    }

    internal sealed class ParticleEmitter<T> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> where T : DomainTypes.IRanged<T>
    {
      public Telnobex.DomainTypes.IContext ctx;
      public T core;
      public Behavior.DomainTypes.FlyingBody body;

      internal ParticleEmitter(Telnobex.DomainTypes.IContext ctx, T core, Behavior.DomainTypes.FlyingBody body)
      {
        this.ctx = ctx;
        this.core = core;
        this.body = body;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit arg)
      {
        // Each call yields one trail particle built from the unit's texture and team and the
        // captured body.
        ctx.Yield(Detail.CreateTailParticle(ctx.Random, core.ParticleTexture, core.Team, body));
        return null;
      }
    }

    internal sealed partial class ProducerStep : FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>>
    {
      public FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> producer;

      internal ProducerStep(FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> producer)
      {
        this.producer = producer;
      }

      public override Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>> Invoke(CooldownCore x)
      {
        // Passes the emitter to trigger; the returned pair holds the new cooldown and an option.
        return CooldownCoreModule.trigger<Microsoft.FSharp.Core.Unit>(producer, x);
      }
    }

    internal sealed class ComposedCooldown : FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>>
    {
      public FSharpFunc<CooldownCore, CooldownCore> func1;
      public FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>> func2;

      internal ComposedCooldown(FSharpFunc<CooldownCore, CooldownCore> func1, FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>> func2)
      {
        this.func1 = func1;
        this.func2 = func2;
      }

      public override Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>> Invoke(CooldownCore x)
      {
        // func1 runs before func2, so the cooldown is advanced before trigger sees it.
        return func2.Invoke(func1.Invoke(x));
      }
    }

    internal sealed class CooldownResult : FSharpFunc<CooldownCore, CooldownCore>
    {
      public FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>> func1;

      internal CooldownResult(FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>> func1)
      {
        this.func1 = func1;
      }

      public override CooldownCore Invoke(CooldownCore x)
      {
        return func1.Invoke(x).Item1;
      }
    }

    internal sealed partial class CooldownTick : FSharpFunc<CooldownCore, CooldownCore>
    {
      public double dt;

      internal CooldownTick(double dt)
      {
        this.dt = dt;
      }

      public override CooldownCore Invoke(CooldownCore x)
      {
        // Same step as CooldownAdvance, used for the weapon cooldown in update.
        return CooldownCoreModule.update(dt, x);
      }
    }

    internal sealed class ActionApplier<T> : OptimizedClosures.FSharpFunc<T, DomainTypes.RangedAI.Action, T> where T : DomainTypes.IRanged<T>, DomainTypes.IWithBuffs<T>, DomainTypes.IWithProjectileLauncher<T>, DomainTypes.IWithQueue<T>
    {
      public Telnobex.DomainTypes.IContext ctx;

      internal ActionApplier(Telnobex.DomainTypes.IContext ctx)
      {
        this.ctx = ctx;
      }

      public override T Invoke(T core, DomainTypes.RangedAI.Action action)
      {
        // Fold passes the state first and the action second; this swaps them into apply's order.
        return apply<T>(ctx, action, core);
      }
    }

    internal sealed partial class BodyUpdater : FSharpFunc<Behavior.DomainTypes.FlyingBody, Behavior.DomainTypes.FlyingBody>
    {
      public Telnobex.DomainTypes.IWorld world;
      public Common.DomainTypes.UpdateInfo info;

      internal BodyUpdater(Telnobex.DomainTypes.IWorld world, Common.DomainTypes.UpdateInfo info)
      {
        this.world = world;
        this.info = info;
      }

      public override Behavior.DomainTypes.FlyingBody Invoke(Behavior.DomainTypes.FlyingBody body)
      {
        // world and info are fixed at construction, so each call moves a body by one tick's dt.
        return FlyingBody.update(info, world, body);
      }
    }
    
    public static class Detail
    {
      public static Presentation.DomainTypes.Particle.Any CreateTailParticle(Common.DomainTypes.IRandom random, Texture2D texture, Telnobex.DomainTypes.Team team, Behavior.DomainTypes.FlyingBody body)
      {
        // A draw of 0.75 gives num 0.25. That turns the velocity a quarter of Pi off the body's
        // rotation and shifts the spawn point a quarter radius sideways.
        double num = random.Float() - 0.5;
        // num1 grows with how close the body is to top speed: speed 6 of maxSpeed 12 gives 0.25.
        // It fills two parameters of the particle.
        double num1 = 0.5 * body.speed / body.maxSpeed;
        // The unrotated velocity points along negative x with length speed times 0.2, so 2 at
        // speed 10. It is then rotated by the body's rotation plus the random offset.
        Geometry.DomainTypes.Vec vec1 = Geometry.Vec.rotate(body.rotation + num * global::Common.Pi, Geometry.DomainTypes.vec(-body.speed * 0.2, 0.0));
        Geometry.DomainTypes.Vec vec2 = body.pos;
        Geometry.DomainTypes.Vec p = Geometry.Vec.rotate(body.rotation, Geometry.DomainTypes.vec(body.radius, num * body.radius));
        // The spawn point lies one radius back from the body's position along its rotation, offset
        // sideways by num times the radius.
        Geometry.DomainTypes.Vec pos = vec2 - p;
        Presentation.DomainTypes.SpriteImage sprite;
        // When Int(0, 2) returns 0 the particle uses a white square; any other result uses the
        // unit's texture.
        if (random.Int(0, 2) == 0)
        {
          sprite = Presentation.DomainTypes.SpriteImage.WhiteSquare;
        }
        else
        {
          Presentation.DomainTypes.SpriteImage newTexture = Presentation.DomainTypes.SpriteImage.NewTexture(texture);
          sprite = newTexture;
        }

        double num2 = random.Float() * global::Common.Pi;
        // Friendly units get the ally color; every other team gets the enemy color.
        Color color = !team.Equals(Telnobex.DomainTypes.Team.Friendly, LanguagePrimitives.GenericEqualityComparer) ? Presentation.Color.enemy : Presentation.Color.ally;
        Presentation.DomainTypes.Particle.Simple simple = new Presentation.DomainTypes.Particle.Simple(pos, color, 0.49f, vec1, sprite, 8.0, num1, num1, num2, 5.0);
        Presentation.DomainTypes.Particle.Any simple1 = Presentation.DomainTypes.Particle.Any.NewSimple(simple);
        return simple1;
      }
    }
  }
}
