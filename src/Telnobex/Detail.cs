/*
 * Two helpers over positions and units. smartAvg groups positions greedily into clusters around
 * running means and returns the mean of the most populated cluster, or none for an empty list.
 * trySelectOneUnit picks a unit under a point, and cycles through overlapping units when exactly
 * one unit was already selected.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using IUnit = Telnobex.DomainTypes.IUnit;

namespace Telnobex
{
    public static class Detail
    {
        public static FSharpOption<Vec> smartAvg(double delta, FSharpList<Vec> positions)
        {
            // Each entry pairs a cluster's running mean with the number of positions merged into
            // it. Entries stay in the order their clusters were opened.
            var average = new List<Tuple<Vec, double>>();

            foreach (var position in positions)
            {
                // A position joins the first cluster whose current mean passes inProximity with
                // delta. Means move as positions join, so the result can depend on input order.
                var found = SeqModule.TryFindIndex(FuncConvert.FromFunc<Tuple<Vec, double>, bool>(x => Geometry.Vec.inProximity(position, delta, x.Item1)), average);
                if (found == null)
                {
                    average.Add(Tuple.Create(position, 1.0));
                }
                else
                {
                    var index = found.Value;
                    var (value, count) = average[index];
                    // This is an incremental mean. A cluster at (0,0) with count 1 that absorbs
                    // (2,0) becomes ((0,0)*1+(2,0))/2 = (1,0) with count 2.
                    var newValue = OptionModule.GetValue((value * count + position) / (count + 1.0));
                    average[index] = Tuple.Create(newValue, count + 1.0);
                }
            }

            // The cluster with the highest count supplies the result. tryNotEmpty turns an empty
            // input into none, so MaxBy never runs on an empty sequence.
            return OptionModule.Map(
                FuncConvert.FromFunc<IEnumerable<Tuple<Vec, double>>, Vec>(x => SeqModule.MaxBy(FuncConvert.FromFunc<Tuple<Vec, double>, double>(entry => entry.Item2), x).Item1),
                Extensions.Seq.tryNotEmpty(average));
        }

        public static FSharpOption<IUnit> trySelectOneUnit(Vec pos, FSharpList<IUnit> oldSelected, FSharpList<IUnit> units)
        {
            // A unit is a candidate when pos lies within that unit's own Radius of its position.
            var selected = ListModule.Filter(FuncConvert.FromFunc<IUnit, bool>(candidate => Geometry.Vec.inProximity(pos, candidate.Radius, candidate.Pos)), units);

            if (oldSelected.Length == 1)
            {
                var unit = oldSelected.Head;
                // When one unit is already selected, the search is keyed on that unit by
                // structural equality. Repeated picks over stacked units then step through the
                // candidates.
                return Extensions.Seq.tryFindNextOrHead(FuncConvert.FromFunc<IUnit, bool>(y => LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(unit, y)), selected);
            }

            // Don't cycle selections if > 1 unit is selected
            return ListModule.TryHead(selected);
        }
    }
}
