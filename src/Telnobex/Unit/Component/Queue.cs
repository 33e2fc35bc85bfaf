/*
 * Holds a unit's pending commands as an ordered list of (ability, target vector) pairs. command
 * either runs an ability at once or appends it to the end of the list, and consume runs the entry
 * at the head. Both work through the core's Queue accessor. The abilities pair gives Aether a
 * getter and setter to read or rewrite the list inside a Queue value.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using static Telnobex.Unit.Component.DomainTypes;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Geometry.DomainTypes;

namespace Telnobex.Unit.Component
{
    public static class Queue
    {
        public static DomainTypes.Queue empty { get; } = new DomainTypes.Queue(FSharpList<Tuple<Ability, Vec>>.Empty);
        /// <summary>
        /// The setter half ignores the Queue it receives and builds a new one from the given list,
        /// since the list is the Queue's only shown field.
        /// </summary>
        public static Tuple<
            FSharpFunc<DomainTypes.Queue, FSharpList<Tuple<Ability, Vec>>>,
            FSharpFunc<FSharpList<Tuple<Ability,Vec>>, FSharpFunc<DomainTypes.Queue, DomainTypes.Queue>>
        > abilities { get; } = new Tuple<
            FSharpFunc<DomainTypes.Queue, FSharpList<Tuple<Ability, Vec>>>,
            FSharpFunc<FSharpList<Tuple<Ability, Vec>>, FSharpFunc<DomainTypes.Queue, DomainTypes.Queue>>
        >(
            new Converter<DomainTypes.Queue, FSharpList<Tuple<Ability, Vec>>>(x => x.abilities),
            new Converter<FSharpList<Tuple<Ability, Vec>>, FSharpFunc<DomainTypes.Queue, DomainTypes.Queue>>(
                (FSharpList<Tuple<Ability, Vec>> f) => new Converter<DomainTypes.Queue, DomainTypes.Queue>(
                    x => new DomainTypes.Queue(f)
                )
            )
        );
        /// <summary>
        /// Append a command to queue, unless it is determined to be immediate
        /// </summary>
        public static T command<T>(
                FSharpFunc<Ability, Boolean> isImmediate,
                FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<T, T>>> perform,
                AbilityScheduling command_0,
                Ability command_1,
                Vec command_2,
                T core
            ) where T : IWithQueue<T>
        {
            // When the scheduling case has tag 1, the command may be queued; any other tag runs it
            // at once and then clears the queue.
            if (command_0.Tag == 1)
            {
                // Abilities the predicate marks as immediate run without touching the queue, so
                // pending entries stay in place.
                if (isImmediate.Invoke(command_1))
                {
                    return FSharpFunc<Ability, Vec>.InvokeFast(perform, command_1, command_2).Invoke(core);
                }
                var queue = core.Queue;
                var suffix = FSharpList<Tuple<Ability, Vec>>.Cons(new Tuple<Ability, Vec>(command_1, command_2), FSharpList<Tuple<Ability, Vec>>.Empty);
                // Mapping through the lens appends the single-element suffix after the existing
                // entries, so commands run in the order they were given.
                var append = Aether.Optic.Map.op_HatPercent(Aether.Optic.Map.Map, abilities).Invoke(
                    new Converter<FSharpList<Tuple<Ability, Vec>>, FSharpList<Tuple<Ability, Vec>>>(y => Operators.op_Append(y, suffix)));
                return queue.setter.Invoke(append.Invoke(queue.Get));
            }
            var performed = FSharpFunc<Ability, Vec>.InvokeFast(perform, command_1, command_2).Invoke(core);
            // The queue is cleared after perform runs, so anything perform itself put in the queue
            // is discarded as well.
            return performed.Queue.setter.Invoke(empty);
        }

        /// <summary>
        /// Perform the next command in a queue
        /// </summary>
        public static T consume<T>(
                FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<T, T>>> perform,
                T core
            ) where T : IWithQueue<T>
        {
            var pending = core.Queue.Get.abilities;
            // On an empty queue the core is returned unchanged and nothing runs.
            if (pending.IsEmpty)
            {
                return core;
            }
            var rest = pending.Tail;
            var args = pending.Head.Item2;
            var command = pending.Head.Item1;
            var queue = core.Queue;
            // The head is removed before the command runs, so perform sees only the remaining
            // entries and can append new ones without the consumed command running again.
            var updated = queue.setter.Invoke(Aether.Optic.Set.op_HatEquals(Aether.Optic.Set.Set, abilities).Invoke(rest).Invoke(queue.Get));
            return FSharpFunc<Ability, Vec>.InvokeFast(perform, command, args).Invoke(updated);
        }

    }
}
