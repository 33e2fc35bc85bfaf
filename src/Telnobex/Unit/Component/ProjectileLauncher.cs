/*
 * Fires projectiles from a unit at a target, gated by its weapon cooldown. update reads the damage
 * buff and wraps a ProjectileSpawner in a ProjectileCooldownStep, which hands it to
 * CooldownCoreModule.trigger. A ProjectileCooldownResult around that step keeps only the new
 * cooldown state. The result is written back through the unit's Cooldown proxy, so the caller gets
 * an updated T, while any projectile leaves only as an effect yielded on the context.
 */
using System;
using Telnobex.Behavior;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Unit.Component
{
  public static partial class ProjectileLauncher
  {
    public static T update<T>(Telnobex.DomainTypes.IContext ctx, Telnobex.DomainTypes.IUnit target, T @this) where T : DomainTypes.IWithProjectileLauncher<T>, DomainTypes.IWithBuffs<T>
    {
      // The buff is read once, before the cooldown is stepped, so a projectile spawned during this
      // call carries the damage as it stood on entry.
      int damageBuff = Buffs.damageBuff<T>(@this);

      DomainTypes.Proxy<T, CooldownCore> cooldown = @this.Cooldown;
      FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>> func = new ProjectileCooldownStep(new ProjectileSpawner<T>(ctx, target, @this, damageBuff));
      FSharpFunc<CooldownCore, CooldownCore> func1 = new ProjectileCooldownResult(func);
      
      // Get supplies the current cooldown and setter produces the T that is returned, so callers
      // must keep the return value to see the stepped cooldown.
      return cooldown.setter.Invoke(func1.Invoke(cooldown.Get));
    }

    internal sealed partial class ProjectileSpawner<T> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> where T : DomainTypes.IWithProjectileLauncher<T>, DomainTypes.IWithBuffs<T>
    {
      public Telnobex.DomainTypes.IContext ctx;
      public Telnobex.DomainTypes.IUnit target;
      public T @this;
      public int damageBuff;

      internal ProjectileSpawner(Telnobex.DomainTypes.IContext ctx, Telnobex.DomainTypes.IUnit target, T @this, int damageBuff)
      {
        this.ctx = ctx;
        this.target = target;
        this.@this = @this;
        this.damageBuff = damageBuff;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit arg)
      {
        // Damage adds the captured buff: Damage 10 with a buff of 3 spawns a 13-damage projectile.
        // The last argument is a fresh random draw scaled by 0.5 on each call.
        Telnobex.DomainTypes.Spawn projectile = Telnobex.DomainTypes.Spawn.NewBoundProjectile(@this.Pos, target, @this.Damage + damageBuff, @this.Speed, ctx.Random.Float() * 0.5);
        ctx.Yield(Telnobex.DomainTypes.Effect.NewSpawn(projectile, FSharpList<Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Geometry.DomainTypes.Vec>>.Empty));
        // null is the C# form of F# unit.
        return null;
      }
    }

    internal sealed partial class ProjectileCooldownStep : FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>>
    {
      public FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> producer;

      internal ProjectileCooldownStep(FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> producer)
      {
        this.producer = producer;
      }

      public override Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>> Invoke(CooldownCore x)
      {
        return CooldownCoreModule.trigger<Microsoft.FSharp.Core.Unit>(producer, x);
      }
    }

    internal sealed class ProjectileCooldownResult : FSharpFunc<CooldownCore, CooldownCore>
    {
      public FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>> func1;

      internal ProjectileCooldownResult(FSharpFunc<CooldownCore, Tuple<CooldownCore, FSharpOption<Microsoft.FSharp.Core.Unit>>> func1)
      {
        this.func1 = func1;
      }

      public override CooldownCore Invoke(CooldownCore x)
      {
        // The option from trigger is dropped; only the cooldown state survives.
        return func1.Invoke(x).Item1;
      }
    }
  }
}
