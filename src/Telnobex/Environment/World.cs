using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using static Telnobex.DomainTypes;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.Environment
{
    public static class World
    {
        internal static FSharpOption<IUnit> FindUninspectedUnit(HashSet<IUnit> inspected, HashSet<IUnit> cluster)
        {
            foreach (IUnit x in cluster)
            {
                if (!inspected.Contains(x))
                    return FSharpOption<IUnit>.Some(x);
            }
            return FSharpOption<IUnit>.None;
        }

        public static IEnumerable<IUnit> findClusterFor(IUnit unit, FSharpFunc<IUnit, bool> pred, IWorld world)
        {
            var inspected = new HashSet<IUnit>(); //HashSet of units that have been checked for proximaty with any unit inside cluster
            // The starting unit is added without testing pred, so it is always part of its own
            // cluster.
            var cluster = new HashSet<IUnit> { unit }; //HashSet of all units that make up the cluster

            //Scans the surroundings of each uninspected unit and adds them to the cluster of
            //units wrt. some predicate
            FSharpOption<IUnit> next = FindUninspectedUnit(inspected, cluster);
            // FSharpOption None is represented as null in .NET, so the loop ends once every unit
            // in the cluster has been inspected. Each pass inspects one new unit, so it always
            // terminates.
            while (next != null)
            {
                IUnit target = next.Value;
                inspected.Add(target); //Essentially adds that the unit to be inspected
                // Membership is transitive: any unit matching pred within 100 of any cluster
                // member joins, and is then searched around in turn.
                IEnumerable<IUnit> candidates = world.Find(target.Pos, 100.0).Where(x => pred.Invoke(x));
                foreach (IUnit x in candidates) //Find candidates for the cluster
                    cluster.Add(x);
                next = FindUninspectedUnit(inspected, cluster);
            }

            return cluster;
        }

        //Finds a cluster of units at a position within the world
        //radius defines the distance threshold for a unit to be included
        //as a clustered unit
        public static IEnumerable<IUnit> findClusterAt(Vec pos, double radius, FSharpFunc<IUnit, bool> pred, IWorld world)
        {
            IEnumerable<IUnit> nearest = world.Find(pos, radius).Where(x => pred.Invoke(x));
            // Start units that are close together yield overlapping clusters, and Distinct merges
            // them. If no matching unit lies within radius of pos, the result is empty.
            return nearest.SelectMany(x => findClusterFor(x, pred, world)).Distinct();
        }

        public static bool isUnitVisible(IUnit unit, IWorld @this)
        {
            //Always show to team player
            if (unit.Team.Equals(Team.Friendly))
                return true;

            //Is unit visible from other friendly unit?
            return @this.Find(unit.Pos, 800.0 + unit.Radius).Any(other =>
                other.Team.Equals(Team.Friendly)
                && Telnobex.Geometry.Vec.inProximity(unit.Pos, other.VisionRange + other.Radius, other.Pos));
        }
    }
}
