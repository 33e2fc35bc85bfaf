using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Behavior
{

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class BuildQueue
    {
        /// <summary>
        /// Yields None for an empty queue; otherwise progress divided by the front task's build
        /// time, e.g. progress 2.5 on a Worker (3.0) gives about 0.83.
        /// </summary>
        public static FSharpOption<double> completionRatio(DomainTypes.BuildQueue @this) =>
            OptionModule.Bind(
                FSharpFunc<DomainTypes.BuildQueueTask, FSharpOption<double>>.FromConverter(_arg1 =>
                {
                    var ratio = @this.progress / BuildQueueTask.time(_arg1);
                    return FSharpOption<double>.Some(ratio);
                }),
                ListModule.TryHead(@this.tasks));
    }

}
