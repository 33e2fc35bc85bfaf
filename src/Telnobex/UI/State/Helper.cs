using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;

namespace Telnobex.UI.State
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Helper
    {
        /// <summary>
        /// Shift queues an ability after the current orders; without it the ability is used at once.
        /// </summary>
        public static AbilityScheduling schedule(FSharpSet<DomainTypes.ButtonModifier> modifiers) =>
            modifiers.Contains(DomainTypes.ButtonModifier.Shift) ? AbilityScheduling.Queued : AbilityScheduling.Immediate;
    }
}
