/*
 * Gives each build task a build time, display name and cost by switching on its union tag; in each
 * lookup, any tag other than 1 to 4 takes the default branch, which holds the Marine values.
 * BuildQueue.update and completionRatio read the time of the front task.
 */
using Microsoft.FSharp.Core;

namespace Telnobex.Behavior
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class BuildQueueTask
    {
        /// <summary>
        /// Time uses the units of the dt summed by BuildQueue.update: a Kami (tag 4) leaves the
        /// queue once progress reaches 10.0. completionRatio divides by this value, so it must stay
        /// above zero.
        /// </summary>
        public static double time(Telnobex.DomainTypes.BuildQueueTask task)
        {
            switch (task.Tag)
            {
                case 1:
                    return 3.0;
                case 2:
                    return 5.0;
                case 3:
                    return 5.0;
                case 4:
                    return 10.0;
                default:
                    return 5.0;
            }
        }

        public static string name(Telnobex.DomainTypes.BuildQueueTask task)
        {
            switch (task.Tag)
            {
                case 1:
                    return "Worker";
                case 2:
                    return "Tank";
                case 3:
                    return "Wraith";
                case 4:
                    return "Kami";
                default:
                    return "Marine";
            }
        }

        public static int cost(Telnobex.DomainTypes.BuildQueueTask task)
        {
            switch (task.Tag)
            {
                case 1:
                    return 50;
                case 2:
                    return 100;
                case 3:
                    return 75;
                case 4:
                    return 150;
                default:
                    return 50;
            }
        }
    }
}
