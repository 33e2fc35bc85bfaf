/*
 * Holds the pathfinding module's shared static values, all built once by the static constructor
 * before first use. Neighbours gives the grid step offsets. FindMinNode and PickOpenNode choose
 * nodes from the search's node data. FindPath is the curried search entry point: it takes a cell
 * predicate, then two cells, and yields an optional list of cells.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Tuple = System.Tuple;

namespace StartupCode.Environment
{
  static class Pathfind
  {
    /// <summary>
    /// Readonly after the static constructor runs, so every search sees the same offset list.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly FSharpList<Tuple<int, int>> Neighbours;
    
    /// <summary>
    /// Maps the dictionary of cell to node data onto an optional (cell, node data) pair, giving
    /// None when it finds nothing to return.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<Dictionary<Tuple<int, int>, Telnobex.Environment.Pathfind.Detail.NodeData>, FSharpOption<Tuple<Tuple<int, int>, Telnobex.Environment.Pathfind.Detail.NodeData>>> PickOpenNode;
    
    /// <summary>
    /// Same result shape as PickOpenNode, but it works over any sequence of pairs rather than the
    /// dictionary.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<IEnumerable<Tuple<Tuple<int, int>, Telnobex.Environment.Pathfind.Detail.NodeData>>, FSharpOption<Tuple<Tuple<int, int>, Telnobex.Environment.Pathfind.Detail.NodeData>>> FindMinNode;
    
    /// <summary>
    /// Curried: the predicate on cells comes first, then two cells, and the result is None or Some
    /// list of cells.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<FSharpFunc<Tuple<int, int>, bool>, FSharpFunc<Tuple<int, int>, FSharpFunc<Tuple<int, int>, FSharpOption<FSharpList<Tuple<int, int>>>>>> FindPath;
    
    /// <summary>
    /// Unlike the other members this field is mutable, and the static constructor never assigns it,
    /// so it starts at 0.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static int NodeLimit;
    
    static Pathfind() {
      // All eight combinations of -1, 0 and 1 except (0, 0), so diagonal steps count as neighbours
      // along with straight ones.
      Neighbours = FSharpList<Tuple<int, int>>.Cons(new Tuple<int, int>(-1, -1), FSharpList<Tuple<int, int>>.Cons(new Tuple<int, int>(-1, 0), FSharpList<Tuple<int, int>>.Cons(new Tuple<int, int>(-1, 1), FSharpList<Tuple<int, int>>.Cons(new Tuple<int, int>(0, -1), FSharpList<Tuple<int, int>>.Cons(new Tuple<int, int>(0, 1), FSharpList<Tuple<int, int>>.Cons(new Tuple<int, int>(1, -1), FSharpList<Tuple<int, int>>.Cons(new Tuple<int, int>(1, 0), FSharpList<Tuple<int, int>>.Cons(new Tuple<int, int>(1, 1), FSharpList<Tuple<int, int>>.Empty))))))));
      // The minimum is taken over the int key that NodeCostSelector extracts from each (cell, node
      // data) pair.
      FindMinNode = Telnobex.Extensions.Seq.tryMinBy<Tuple<Tuple<int, int>, Telnobex.Environment.Pathfind.Detail.NodeData>, int>(new Telnobex.Environment.Pathfind.Detail.NodeCostSelector());
      PickOpenNode = new Telnobex.Environment.Pathfind.Detail.OpenNodeSelector();
      FindPath = new Telnobex.Environment.Pathfind.PathSearchFunction();
    }
  }
}
