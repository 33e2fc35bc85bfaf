using System;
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
                FSharpFunc<Telnobex.DomainTypes.BuildQueueTask, FSharpOption<double>>.FromConverter(_arg1 =>
                {
                    var ratio = @this.progress / BuildQueueTask.time(_arg1);
                    return FSharpOption<double>.Some(ratio);
                }),
                ListModule.TryHead(@this.tasks));

        /// <summary>
        /// Adds progress to the front task; a task whose build time is reached leaves the queue and
        /// the next one starts from zero, so at most one task finishes a call.
        /// </summary>
        public static Tuple<FSharpOption<Telnobex.DomainTypes.BuildQueueTask>, DomainTypes.BuildQueue> update(double dt, DomainTypes.BuildQueue q)
        {
            if (q.tasks.IsEmpty)
                return Tuple.Create<FSharpOption<Telnobex.DomainTypes.BuildQueueTask>, DomainTypes.BuildQueue>(null, q);
            double progress = q.progress + dt;
            if (progress >= BuildQueueTask.time(q.tasks.Head))
                return Tuple.Create(FSharpOption<Telnobex.DomainTypes.BuildQueueTask>.Some(q.tasks.Head), new DomainTypes.BuildQueue(q.tasks.Tail, 0.0, q.max));
            return Tuple.Create<FSharpOption<Telnobex.DomainTypes.BuildQueueTask>, DomainTypes.BuildQueue>(null, new DomainTypes.BuildQueue(q.tasks, progress, q.max));
        }

        /// <summary>
        /// Drops the task in production and its progress, and gives it back (None when idle).
        /// </summary>
        public static Tuple<DomainTypes.BuildQueue, FSharpOption<Telnobex.DomainTypes.BuildQueueTask>> cancel(DomainTypes.BuildQueue q) =>
            q.tasks.IsEmpty
                ? Tuple.Create<DomainTypes.BuildQueue, FSharpOption<Telnobex.DomainTypes.BuildQueueTask>>(q, null)
                : Tuple.Create(new DomainTypes.BuildQueue(q.tasks.Tail, 0.0, q.max), FSharpOption<Telnobex.DomainTypes.BuildQueueTask>.Some(q.tasks.Head));

        /// <summary>
        /// Appends the task; IProducer.Available tells whether the queue has room.
        /// </summary>
        public static DomainTypes.BuildQueue enqueue(Telnobex.DomainTypes.BuildQueueTask task, DomainTypes.BuildQueue q) =>
            new DomainTypes.BuildQueue(ListModule.Append(q.tasks, FSharpList<Telnobex.DomainTypes.BuildQueueTask>.Cons(task, FSharpList<Telnobex.DomainTypes.BuildQueueTask>.Empty)), q.progress, q.max);
    }

}
