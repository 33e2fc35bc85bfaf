/*
 * Builds the square cave level: it generates a map, creates a world, and fills it with a fixed
 * friendly base plus ten randomly placed enemy squads. The wave and squad classes are hand-written
 * F# sequence enumerators driven by an integer step field. Each GenerateNext call either stores
 * the next value in current and returns 1, or returns 0 once finished. Close jumps the step field
 * to its terminal value. RandomSquadSpawner picks a valid location per squad and turns one of the
 * wave sequences into a list. SquareCaveLevel takes ten such lists, flattens them and adds every
 * unit to the world through WorldUnitAdder.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Ability = Telnobex.Common.DomainTypes.Ability;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using IRandom = Telnobex.Common.DomainTypes.IRandom;
using IResourceManager = Telnobex.Presentation.DomainTypes.IResourceManager;
using GeometryTypes = Telnobex.Geometry.DomainTypes;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using IUnit = Telnobex.DomainTypes.IUnit;
using Team = Telnobex.DomainTypes.Team;

namespace Telnobex
{
  public static partial class Levels
  {
    internal sealed partial class MarineAttackWave : GeneratedSequenceBase<IUnit>
    {
      /// <summary>
      /// Yields nine enemy marines, one per call, at pos and at fixed offsets of 20 from it.
      /// StepIndex selects the position and is advanced after each yield. After case 8 the index is
      /// 9, so the next call falls into the default branch, which marks the sequence done (10),
      /// clears current and returns 0.
      /// </summary>
      public override int GenerateNext(ref IEnumerable<IUnit> next)
      {
        Vec position;
        switch (StepIndex)
        {
          case 0:
            position = pos;
            break;
          case 1:
            position = pos + new Vec(20d, 0d);
            break;
          case 2:
            position = pos + Geometry.Vec.xy(20d);
            break;
          case 3:
            position = pos + GeometryTypes.vec(20d, 0d);
            break;
          case 4:
            position = pos - new Vec(20d, 0d);
            break;
          case 5:
            position = pos - Geometry.Vec.xy(20d);
            break;
          case 6:
            position = pos - GeometryTypes.vec(20d, 0d);
            break;
          case 7:
            position = pos + GeometryTypes.vec(20d, -20d);
            break;
          case 8:
            position = pos + GeometryTypes.vec(-20d, 20d);
            break;
          default:
            StepIndex = 10;
            current = null;
            return 0;
        }
        StepIndex++;
        // current is what LastGenerated hands to the caller after this call returns 1.
        current = new Unit.Marine.Shell(world, position, Team.Enemy);
        return 1;
      }

      /// <summary>
      /// Forces the terminal step, so any later GenerateNext call lands in the default branch and
      /// ends at once.
      /// </summary>
      public override void Close()
      {
        StepIndex = 10;
      }

      public override bool CheckClose => false;

      public override IUnit LastGenerated => current;

      /// <summary>
      /// Restarts from step 0 with the same world and anchor, so every enumeration constructs new
      /// marine instances rather than replaying earlier ones.
      /// </summary>
      public override IEnumerator<IUnit> GetFreshEnumerator()
      {
        return new MarineAttackWave(world, pos, 0, null);
      }
    }

    /// <summary>
    /// Same nine-position layout and step handling as MarineAttackWave, but it yields enemy
    /// wraiths.
    /// </summary>
    internal sealed class WraithAttackWave : GeneratedSequenceBase<IUnit>
    {
      public World world;
      public Vec pos;
      /// <summary>
      /// Values 0 to 8 select a spawn position, and 10 means finished.
      /// </summary>
      public int StepIndex;
      public IUnit current;

      public WraithAttackWave(World world, Vec pos, int stepIndex, IUnit current)
      {
        this.world = world;
        this.pos = pos;
        this.StepIndex = stepIndex;
        this.current = current;
      }

      public override int GenerateNext(ref IEnumerable<IUnit> next)
      {
        Vec position;
        switch (StepIndex)
        {
          case 0:
            position = pos;
            break;
          case 1:
            position = pos + new Vec(20d, 0d);
            break;
          case 2:
            position = pos + Geometry.Vec.xy(20d);
            break;
          case 3:
            position = pos + GeometryTypes.vec(20d, 0d);
            break;
          case 4:
            position = pos - new Vec(20d, 0d);
            break;
          case 5:
            position = pos - Geometry.Vec.xy(20d);
            break;
          case 6:
            position = pos - GeometryTypes.vec(20d, 0d);
            break;
          case 7:
            position = pos + GeometryTypes.vec(20d, -20d);
            break;
          case 8:
            position = pos + GeometryTypes.vec(-20d, 20d);
            break;
          default:
            StepIndex = 10;
            current = null;
            return 0;
        }
        StepIndex++;
        current = new Unit.Wraith.Shell(world, position, Team.Enemy);
        return 1;
      }

      public override void Close()
      {
        StepIndex = 10;
      }

      public override bool CheckClose => false;

      public override IUnit LastGenerated => current;

      public override IEnumerator<IUnit> GetFreshEnumerator()
      {
        return new WraithAttackWave(world, pos, 0, null);
      }
    }

    /// <summary>
    /// Endless sequence of enemy squads, each one a complete list of units placed around a freshly
    /// sampled location.
    /// </summary>
    internal sealed class RandomSquadSpawner : GeneratedSequenceBase<FSharpList<IUnit>>
    {
      public IRandom random;
      public World world;
      public Unit.Context ctx;
      public Vec pos;
      /// <summary>
      /// 4 means closed. Values 0 to 3 only record the last squad kind chosen (0 before any), and
      /// every one of them leads to another draw, so the sequence ends only through Close.
      /// </summary>
      public int StepIndex;
      public FSharpList<IUnit> current;

      public RandomSquadSpawner(IRandom random, World world, Unit.Context ctx, Vec pos, int stepIndex, FSharpList<IUnit> current)
      {
        this.random = random;
        this.world = world;
        this.ctx = ctx;
        this.pos = pos;
        this.StepIndex = stepIndex;
        this.current = current;
      }

      /// <summary>
      /// Rejection-samples a location on each call: a random point within the map size is kept only
      /// if all four checks hold. It must be traversable, lie at least 1000 from the player spawn,
      /// have a path to the spawn, and pass ShellPlacementCheck for every pair from two ten-element
      /// index sequences (100 pairs). Otherwise the loop draws again until all checks hold.
      /// </summary>
      public override int GenerateNext(ref IEnumerable<FSharpList<IUnit>> next)
      {
        if (StepIndex == 4)
        {
          current = null;
          return 0;
        }
        while (true)
        {
          Vec s = Environment.WorldMap.size.Invoke(world.Map);
          pos = GeometryTypes.vec(random.Float() * s.x, random.Float() * s.y);
          DomainTypes.WorldMap copy = world.Map;
          if (Environment.WorldMap.traversable.Invoke(pos).Invoke(copy) && Geometry.Vec.distance(pos, world.Map.spawnPos) >= 1000d)
          {
            copy = world.Map;
            // Because && short-circuits, the 100-pair placement check runs only for candidates
            // that already have a path.
            if (Environment.WorldMap.findPath(pos, world.Map.spawnPos, copy) != null
              && SeqModule.ForAll<Tuple<int, int>>(
                new ShellPlacementCheck(world, pos),
                SeqModule.AllPairs<int, int>(
                  SeqModule.Initialize<int>(10, new GridColumnMapper()),
                  SeqModule.Initialize<int>(10, new GridRowMapper()))))
            {
              // Draws the squad kind: 0 gives marines, 1 gives wraiths, and any other value gives
              // a mixed squad built with ctx.
              switch (random.Int(0, 3))
              {
                case 0:
                  StepIndex = 1;
                  // ToList runs the wave to its end, so the yielded list holds all of its units
                  // placed around the chosen pos.
                  current = SeqModule.ToList<IUnit>(new MarineAttackWave(world, pos, 0, null));
                  return 1;
                case 1:
                  StepIndex = 2;
                  current = SeqModule.ToList<IUnit>(new WraithAttackWave(world, pos, 0, null));
                  return 1;
                default:
                  StepIndex = 3;
                  current = SeqModule.ToList<IUnit>(new MixedSquadSequence(world, ctx, pos, 0, null));
                  return 1;
              }
            }
          }
          // Clears the rejected candidate before the next draw.
          pos = default;
        }
      }

      public override void Close()
      {
        StepIndex = 4;
      }

      public override bool CheckClose => false;

      public override FSharpList<IUnit> LastGenerated => current;

      public override IEnumerator<FSharpList<IUnit>> GetFreshEnumerator()
      {
        // A fresh enumerator starts at step 0 with no position, because pos is chosen on the first
        // GenerateNext.
        return new RandomSquadSpawner(random, world, ctx, default(Vec), 0, null);
      }
    }

    /// <summary>
    /// Adapter that lets Seq.iter add each unit to the world. It returns null, the runtime value of
    /// F# unit.
    /// </summary>
    internal sealed class WorldUnitAdder : FSharpFunc<IUnit, Microsoft.FSharp.Core.Unit>
    {
      public World world;

      internal WorldUnitAdder(World world)
      {
        this.world = world;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(IUnit unit)
      {
        world.Add(unit);
        return null;
      }
    }

    internal sealed class SquareCaveLevel : OptimizedClosures.FSharpFunc<IResourceManager, IRandom, World>
    {
      internal SquareCaveLevel()
      {
      }

      /// <summary>
      /// Generates the map, creates the world around it, places a fixed friendly base near
      /// spawnPos, then appends ten random enemy squads and returns the populated world.
      /// </summary>
      public override World Invoke(IResourceManager resourceManager, IRandom random)
      {
        DomainTypes.WorldMap worldMap = Environment.WorldMap.Detail.generate(resourceManager, random, true);

        FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<World, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>> start = new BindFactory();
        World world = new World(resourceManager, worldMap, new DelayFactory(start));

        // Four workers in a row 75 below spawn, with x from -30 to 30 in steps of 20.
        FSharpList<IUnit> workers = ListModule.OfArray(new IUnit[]
        {
          new Unit.Worker(world, worldMap.spawnPos + GeometryTypes.vec(-30d, -75d)),
          new Unit.Worker(world, worldMap.spawnPos + GeometryTypes.vec(-10d, -75d)),
          new Unit.Worker(world, worldMap.spawnPos + GeometryTypes.vec(10d, -75d)),
          new Unit.Worker(world, worldMap.spawnPos + GeometryTypes.vec(30d, -75d))
        });

        // Five mineral fields 80 below spawn, with x from -80 to 80 in steps of 40, each
        // constructed with 1000.
        FSharpList<IUnit> minerals = ListModule.OfArray(new IUnit[]
        {
          new Unit.MineralField(world, worldMap.spawnPos + GeometryTypes.vec(-80d, -80d), 1000),
          new Unit.MineralField(world, worldMap.spawnPos + GeometryTypes.vec(-40d, -80d), 1000),
          new Unit.MineralField(world, worldMap.spawnPos + GeometryTypes.vec(0d, -80d), 1000),
          new Unit.MineralField(world, worldMap.spawnPos + GeometryTypes.vec(40d, -80d), 1000),
          new Unit.MineralField(world, worldMap.spawnPos + GeometryTypes.vec(80d, -80d), 1000)
        });

        Unit.Context context = new Unit.Context(0d, random, false);

        IUnit mothership = new Unit.Mothership(world, worldMap.spawnPos + GeometryTypes.vec(0d, 50d));
        // These commands are issued before the mothership is added to the world. minerals[2] is
        // the middle field, at offset (0, -80).
        mothership.Command(context, new Tuple<AbilityScheduling, Ability, Vec>(
          AbilityScheduling.Immediate,
          Ability.WorkerRallyPoint,
          minerals[2].Pos));
        // The army rally point (-50, 225) is the same spot where the Kami is placed.
        mothership.Command(context, new Tuple<AbilityScheduling, Ability, Vec>(
          AbilityScheduling.Immediate,
          Ability.RallyPoint,
          worldMap.spawnPos + GeometryTypes.vec(-50d, 225d)));

        // Order of the list: mothership, four workers, five minerals, then the friendly army and
        // an enemy Spawner at the head of enemySpawnPoints.
        FSharpList<IUnit> units = ListModule.Append(FSharpList<IUnit>.Cons(mothership, workers), ListModule.Append(minerals, ListModule.OfArray(new IUnit[]
        {
          new Unit.Marine.Shell(world, worldMap.spawnPos + GeometryTypes.vec(-50d, 175d), Team.Friendly),
          new Unit.Marine.Shell(world, worldMap.spawnPos + GeometryTypes.vec(0d, 175d), Team.Friendly),
          new Unit.Marine.Shell(world, worldMap.spawnPos + GeometryTypes.vec(50d, 175d), Team.Friendly),
          new Unit.Tank.Shell(world, worldMap.spawnPos + GeometryTypes.vec(50d, 225d), Team.Friendly),
          new Unit.Wraith.Shell(world, worldMap.spawnPos + GeometryTypes.vec(0d, 225d), Team.Friendly),
          new Unit.Kami(world, worldMap.spawnPos + GeometryTypes.vec(-50d, 225d), Team.Friendly),
          new Unit.Spawner(world, worldMap.enemySpawnPoints.Head)
        })));

        // Take(10) is the only bound on the otherwise endless spawner. Concat flattens the ten
        // squad lists into one unit stream, and nothing is generated until it is iterated.
        IEnumerable<IUnit> squads = SeqModule.Concat<FSharpList<IUnit>, IUnit>(
          SeqModule.Take<FSharpList<IUnit>>(10, new RandomSquadSpawner(random, world, context, default(Vec), 0, null)));

        // Iteration is lazy, so all fixed units are added before the first squad location is
        // sampled, and the spawner's random draws happen during this call.
        SeqModule.Iterate<IUnit>(new WorldUnitAdder(world), SeqModule.Append<IUnit>(units, squads));

        // Workers are ordered only after they have been added. minerals.Head is the leftmost field
        // at (-80, -80), not the middle field used as the mothership's worker rally target.
        foreach (IUnit worker in workers)
        {
          worker.Command(context, new Tuple<AbilityScheduling, Ability, Vec>(
            AbilityScheduling.Immediate,
            Ability.Move,
            minerals.Head.Pos));
        }

        return world;
      }
    }

    /// <summary>
    /// Same as WorldUnitAdder, but typed to marine shells.
    /// </summary>
    internal sealed class MarineShellAdder : FSharpFunc<Unit.Marine.Shell, Microsoft.FSharp.Core.Unit>
    {
      public World world;

      internal MarineShellAdder(World world)
      {
        this.world = world;
      }

      public override Microsoft.FSharp.Core.Unit Invoke(Unit.Marine.Shell shell)
      {
        world.Add(shell);
        return null;
      }
    }

    internal sealed partial class MarineShellSequence : GeneratedSequenceBase<Unit.Marine.Shell>
    {
      public World world;
      public int Index;
      public IEnumerator<int> @enum;
      public int State;
      public Unit.Marine.Shell current;

      public MarineShellSequence(World world, int index, IEnumerator<int> @enum, int state, Unit.Marine.Shell current)
      {
        this.world = world;
        this.Index = index;
        this.@enum = @enum;
        this.State = state;
        this.current = current;
      }
    }
  }
}
