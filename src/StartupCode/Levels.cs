/*
 * Registers named level factories in an immutable F# map, so a caller can look up a level by its
 * string key and apply it first to a resource manager and then to a random source to get a World.
 */
using System;
using Microsoft.FSharp.Collections;
using Telnobex.Geometry;
using Telnobex.Behavior;
using Telnobex.Presentation;
using static Telnobex.Behavior.StateMachine;
using Telnobex.Common;
using LevelFactory = Microsoft.FSharp.Core.FSharpFunc<
  Telnobex.Presentation.DomainTypes.IResourceManager,
  Microsoft.FSharp.Core.FSharpFunc<Telnobex.Common.DomainTypes.IRandom, Telnobex.World>
  >;
namespace StartupCode {
  internal static class Levels {
    /// <summary>
    /// Each value is a curried function: applying it to an IResourceManager gives a function that
    /// takes an IRandom and returns the World. Keys must stay distinct, because the map holds one
    /// factory per name.
    /// </summary>
    internal static readonly FSharpMap<string, LevelFactory> LevelsByName =
      new FSharpMap<string, LevelFactory>(new[] {
        Tuple.Create<string, LevelFactory>("test-corner", new Telnobex.Levels.TestCornerLevel()),
        Tuple.Create<string, LevelFactory>("square-cave", new Telnobex.Levels.SquareCaveLevel()),
        Tuple.Create<string, LevelFactory>("line-of-fire", new Telnobex.Levels.LineOfFireLevel()),
        Tuple.Create<string, LevelFactory>("line-of-wraith", new Telnobex.Levels.LineOfWraithLevel()),
        Tuple.Create<string, LevelFactory>("tutorial", new Telnobex.Levels.CreateLevelWorld())
      });
  }
}
