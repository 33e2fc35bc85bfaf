/*
 * Holds function objects that take and return F# unit and act on a spawner and its context: one
 * does nothing, one emits a wave of enemy marines, and one advances the spawner's per-step timers.
 * The spawner and context are captured when each object is built, but their state (position,
 * health, map, timestep) is read only when Invoke runs, so a later call sees the values current at
 * that moment. The update object writes to the spawner directly, changing its cooldown, rotation
 * and hit flag.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
namespace App.Spawning {
internal static class SpawnerHelpers {
  /// <summary>
  /// Identity over unit, usable wherever an F# unit-to-unit function is required but no action is
  /// wanted.
  /// </summary>
  [System.Serializable]internal sealed class IdentityUnitFunc: FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
    [System.Diagnostics.DebuggerNonUserCode]
    internal IdentityUnitFunc() {
    }
    public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit x) {
      return x;
    }
  }

  /// <summary>
  /// Builds a ring of enemy marines around the spawner and yields one spawn effect per marine into
  /// the captured context.
  /// </summary>
  [System.Serializable]internal sealed class SpawnMarinesFunc: FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
    /// <summary>
    /// Spawner whose position, health and world map are read each time Invoke runs.
    /// </summary>
    public Telnobex.Unit.Spawner @this;

    public Telnobex.DomainTypes.IContext ctx;
    internal SpawnMarinesFunc(Telnobex.Unit.Spawner @this, Telnobex.DomainTypes.IContext ctx) {
      this.@this = @this;
      this.ctx = ctx;
    }
    public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0) {
      FSharpList<Telnobex.DomainTypes.Spawn> spawnList;
      // Health above 400 gives 4 marines and 400 or below gives 8, so a weaker spawner sends more.
      // For example, with Pos (100,100) and health 500, marines appear at (50,100), (150,100),
      // (100,150) and (100,50).
      if (@this.health > 400)
        {
        var pos1 = @this.Pos;
          var offset1 = Telnobex.Geometry.DomainTypes.vec(-50.0, 0.0);
          var marine1 = Telnobex.DomainTypes.Spawn.NewMarine(pos1 + offset1, Telnobex.DomainTypes.Team.Enemy);
          var pos2 = @this.Pos;
          var offset2 = Telnobex.Geometry.DomainTypes.vec(50.0, 0.0);
          var marine2 = Telnobex.DomainTypes.Spawn.NewMarine(pos2 + offset2, Telnobex.DomainTypes.Team.Enemy);
          var pos3 = @this.Pos;
          var offset3 = Telnobex.Geometry.DomainTypes.vec(0.0, 50.0);
          var marine3 = Telnobex.DomainTypes.Spawn.NewMarine(pos3 + offset3, Telnobex.DomainTypes.Team.Enemy);
          var pos4 = @this.Pos;
          var offset4 = Telnobex.Geometry.DomainTypes.vec(0.0, -50.0);
          spawnList = FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine1, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine2, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine3, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(Telnobex.DomainTypes.Spawn.NewMarine(pos4 + offset4, Telnobex.DomainTypes.Team.Enemy), FSharpList<Telnobex.DomainTypes.Spawn>.Empty))));
        }
      else
        {
        var pos1 = @this.Pos;
          var offset1 = Telnobex.Geometry.DomainTypes.vec(-50.0, 0.0);
          var marine1 = Telnobex.DomainTypes.Spawn.NewMarine(pos1 + offset1, Telnobex.DomainTypes.Team.Enemy);
          var pos2 = @this.Pos;
          var offset2 = Telnobex.Geometry.DomainTypes.vec(50.0, 0.0);
          var marine2 = Telnobex.DomainTypes.Spawn.NewMarine(pos2 + offset2, Telnobex.DomainTypes.Team.Enemy);
          var pos3 = @this.Pos;
          var offset3 = Telnobex.Geometry.DomainTypes.vec(0.0, 50.0);
          var marine3 = Telnobex.DomainTypes.Spawn.NewMarine(pos3 + offset3, Telnobex.DomainTypes.Team.Enemy);
          var pos4 = @this.Pos;
          var offset4 = Telnobex.Geometry.DomainTypes.vec(0.0, -50.0);
          var marine4 = Telnobex.DomainTypes.Spawn.NewMarine(pos4 + offset4, Telnobex.DomainTypes.Team.Enemy);
          // The low-health branch repeats the four axis offsets and adds the four diagonal corners
          // at 50 on each axis.
          var pos5 = @this.Pos;
          var offset5 = Telnobex.Geometry.DomainTypes.vec(-50.0, -50.0);
          var marine5 = Telnobex.DomainTypes.Spawn.NewMarine(pos5 + offset5, Telnobex.DomainTypes.Team.Enemy);
          var pos6 = @this.Pos;
          var offset6 = Telnobex.Geometry.DomainTypes.vec(50.0, -50.0);
          var marine6 = Telnobex.DomainTypes.Spawn.NewMarine(pos6 + offset6, Telnobex.DomainTypes.Team.Enemy);
          var pos7 = @this.Pos;
          var offset7 = Telnobex.Geometry.DomainTypes.vec(-50.0, 50.0);
          var marine7 = Telnobex.DomainTypes.Spawn.NewMarine(pos7 + offset7, Telnobex.DomainTypes.Team.Enemy);
          var pos8 = @this.Pos;
          var offset8 = Telnobex.Geometry.DomainTypes.vec(50.0, 50.0);
          spawnList = FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine1, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine2, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine3, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine4, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine5, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine6, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(marine7, FSharpList<Telnobex.DomainTypes.Spawn>.Cons(Telnobex.DomainTypes.Spawn.NewMarine(pos8 + offset8, Telnobex.DomainTypes.Team.Enemy), FSharpList<Telnobex.DomainTypes.Spawn>.Empty))))))));
        }
      var spawns = spawnList;
      // Walks the F# list by hand: the empty node's TailOrNull is null, so the loop runs once per
      // element, including the last cons cell, and yields nothing for an empty list.
      FSharpList<Telnobex.DomainTypes.Spawn> current = spawns;
      FSharpList<Telnobex.DomainTypes.Spawn> next = current.TailOrNull;
      while (next != null)      {
      Telnobex.DomainTypes.Spawn spawn = current.HeadOrDefault;
        // Each marine is spawned with one ability, scheduled immediately: an attack-move toward
        // the map's spawn point. All marines share that same target.
        ctx.Yield(Telnobex.DomainTypes.Effect.NewSpawn(spawn, FSharpList<System.Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec>>.Cons(new System.Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec>(Telnobex.Common.DomainTypes.AbilityScheduling.Immediate, Telnobex.Common.DomainTypes.Ability.AttackMove, @this.world.Map.spawnPos), FSharpList<System.Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec>>.Empty)));
        current = next;
        next = current.TailOrNull;
      }

      // Null is how F# represents the unit value, so this is a normal return.
      return null;
    }
  }

  /// <summary>
  /// Per-step update for the spawner, driven by the context's timestep Dt.
  /// </summary>
  [System.Serializable]internal sealed class UpdateCooldownFunc: FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
    public Telnobex.Unit.Spawner @this;

    public Telnobex.DomainTypes.IContext ctx;
    internal UpdateCooldownFunc(Telnobex.Unit.Spawner @this, Telnobex.DomainTypes.IContext ctx) {
      this.@this = @this;
      this.ctx = ctx;
    }
    public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0) {
      Telnobex.Behavior.Cooldown cooldown = @this.cooldown;
      var cat = ctx.Dt;
      // The cooldown state is replaced by what CooldownCoreModule.update returns for the elapsed
      // time, and is written back into the same cooldown object held by the spawner.
      cooldown.cooldown = Telnobex.Behavior.CooldownCoreModule.update(cat, cooldown.cooldown);
      // Rotation grows at 0.5 per unit of Dt, so a Dt of 2 adds 1.0.
      @this.rotation = @this.rotation + 0.500 * ctx.Dt;
      // Clears the hit flag on each step, so a hit is seen only until the next update runs.
      @this.wasHit = false;
      return null;
    }
  }

}

}
