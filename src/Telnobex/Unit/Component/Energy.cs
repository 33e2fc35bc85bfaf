using System;
using Microsoft.FSharp.Core;

namespace Telnobex.Unit.Component
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Energy
    {
        /// <summary>
        /// Runs action only when the core holds at least amount of energy, and then takes the
        /// amount off; otherwise the core comes back as it was with None.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
        public static Tuple<T, FSharpOption<R>> tryConsume<R, T>(double amount, FSharpFunc<Microsoft.FSharp.Core.Unit, R> action, T core) where T : DomainTypes.IEnergy<T>
        {
            DomainTypes.Proxy<T, double> energy = core.Energy;
            if (energy.Get >= amount)
            {
                return new Tuple<T, FSharpOption<R>>(energy.Set.Invoke(energy.Get - amount), FSharpOption<R>.Some(action.Invoke(null)));
            }
            return new Tuple<T, FSharpOption<R>>(core, FSharpOption<R>.None);
        }
    }
}
