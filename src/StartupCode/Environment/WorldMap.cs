/*
 * Statically initialised function values and settings for building and querying world maps. Each
 * function field is a curried F# function object, so callers apply one argument at a time through
 * Invoke, and applying only the leading arguments gives a reusable partial function. The fields
 * are initialised in textual order when the class is first used, and Counter is the only member
 * that is not readonly.
 */
namespace StartupCode.Environment {
    using System;
    using System.Collections.Generic;
    using Telnobex.Common.DomainTypes;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using Microsoft.Xna.Framework.Graphics;
    using Detail = Telnobex.Environment.WorldMap.Detail;

    internal static class WorldMap {
        /// <summary>
        /// The 20 offsets of the 5x5 square around a cell, excluding the centre and the four cells
        /// at distance one on a diagonal.
        /// </summary>
        internal static readonly FSharpList<VecI> RingOffsets = FSharpList<VecI>.Cons ( new VecI ( -2, -2 ), FSharpList<VecI>.Cons ( new VecI ( -2, -1 ), FSharpList<VecI>.Cons ( new VecI ( -2, 0 ), FSharpList<VecI>.Cons ( new VecI ( -2, 1 ), FSharpList<VecI>.Cons ( new VecI ( -2, 2 ), FSharpList<VecI>.Cons ( new VecI ( -1, -2 ), FSharpList<VecI>.Cons ( new VecI ( -1, 0 ), FSharpList<VecI>.Cons ( new VecI ( -1, 2 ), FSharpList<VecI>.Cons ( new VecI ( 0, -2 ), FSharpList<VecI>.Cons ( new VecI ( 0, -1 ), FSharpList<VecI>.Cons ( new VecI ( 0, 1 ), FSharpList<VecI>.Cons ( new VecI ( 0, 2 ), FSharpList<VecI>.Cons ( new VecI ( 1, -2 ), FSharpList<VecI>.Cons ( new VecI ( 1, 0 ), FSharpList<VecI>.Cons ( new VecI ( 1, 2 ), FSharpList<VecI>.Cons ( new VecI ( 2, -2 ), FSharpList<VecI>.Cons ( new VecI ( 2, -1 ), FSharpList<VecI>.Cons ( new VecI ( 2, 0 ), FSharpList<VecI>.Cons ( new VecI ( 2, 1 ), FSharpList<VecI>.Cons ( new VecI ( 2, 2 ), FSharpList<VecI>.Empty))))))))))))))))))));
        /// <summary>
        /// Evaluates to 0.25, computed once when the type is initialised.
        /// </summary>
        internal static readonly double Density = 1.0/4.0;
        /// <summary>
        /// Takes a position first and a map second, so applying a position alone gives a predicate
        /// over maps. Traversable below has the same shape but reuses an existing function value
        /// instead of creating a new instance.
        /// </summary>
        internal static readonly FSharpFunc<Telnobex.Geometry.DomainTypes.Vec, FSharpFunc<Telnobex.DomainTypes.WorldMap, bool>> BlockedCheck = new Detail.WorldToTraversable ();
        internal static readonly FSharpFunc<IRandom, FSharpFunc<bool, FSharpFunc<Model, Telnobex.DomainTypes.WorldMap>>> MapBuilder = new Telnobex.Environment.WorldMap.FromMeshesFunc ();
        /// <summary>
        /// Arguments in order: a bool grid, a quad tree of (Model, Vec, double) tuples, a sequence
        /// of position lists, a position, a position list, a random source and a flag. The result
        /// is a world map.
        /// </summary>
        internal static readonly FSharpFunc<bool[,], FSharpFunc<Telnobex.Geometry.DomainTypes.QuadTree<Tuple<Model, Telnobex.Geometry.DomainTypes.Vec, double>>, FSharpFunc<IEnumerable<FSharpList<Telnobex.Geometry.DomainTypes.Vec>>, FSharpFunc<Telnobex.Geometry.DomainTypes.Vec, FSharpFunc<FSharpList<Telnobex.Geometry.DomainTypes.Vec>, FSharpFunc<IRandom, FSharpFunc<bool, Telnobex.DomainTypes.WorldMap>>>>>>> QuadTreeMapBuilder = new Telnobex.Environment.WorldMap.CreateStage1 ();
        internal static readonly FSharpFunc<Telnobex.DomainTypes.WorldMap, Telnobex.Geometry.DomainTypes.Vec> SpawnLocator = new Telnobex.Environment.WorldMap.MapSizeSelector ();
        internal static readonly FSharpFunc<Telnobex.Geometry.DomainTypes.Vec, FSharpFunc<Telnobex.DomainTypes.WorldMap, bool>> Traversable = Detail.traversable;
        /// <summary>
        /// Starts at zero and, unlike the readonly fields, can be reassigned by any code in the
        /// assembly.
        /// </summary>
        internal static int Counter = default(int);
    }
}
