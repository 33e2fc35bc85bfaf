using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Grid
{
    /// <summary>Grids seen only through a traversability test on their cells.</summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Abstract
    {
        static readonly VecI[] steps = { new VecI(1, 0), new VecI(0, 1), new VecI(-1, 0), new VecI(0, -1) };

        /// <summary>
        /// The traversable cells joined to pos by straight steps through traversable cells, pos
        /// among them; empty when pos itself is not traversable.
        /// </summary>
        public static FSharpSet<VecI> allReachable(VecI pos, FSharpFunc<VecI, bool> traversable)
        {
            var reached = new HashSet<VecI>();
            var frontier = new Stack<VecI>();
            if (traversable.Invoke(pos) && reached.Add(pos))
            {
                frontier.Push(pos);
            }
            while (frontier.Count > 0)
            {
                var cell = frontier.Pop();
                foreach (var step in steps)
                {
                    var next = cell + step;
                    if (!reached.Contains(next) && traversable.Invoke(next) && reached.Add(next))
                    {
                        frontier.Push(next);
                    }
                }
            }
            return SetModule.OfSeq(reached);
        }
    }
}
