/*
 * Keeps the units in a world rectangle that are selectable and whose ability group equals a
 * requested option, and returns them as an F# list. Two function objects cover filtering by
 * position. One tests a point against a rectangle given by two corners. The other applies any
 * point test to a unit's position, so combining them gives a unit-in-rectangle test.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using IUnit = Telnobex.DomainTypes.IUnit;
using IWorld = Telnobex.DomainTypes.IWorld;
using AbilityGroup = Telnobex.DomainTypes.AbilityGroup;

namespace App.Spawning
{
    internal static class UnitQuery
    {
        /// Finds the selectable units of the given ability group inside an area of the world.
        internal static FSharpList<IUnit> QueryUnits(IWorld world, Tuple<Vec, Vec> area, FSharpOption<AbilityGroup> abilityGroup)
        {
            // Selectability is tested before the group. Both filters are lazy sequences, which
            // ToList evaluates once.
            var selectable = SeqModule.Filter(Telnobex.Unit.Unit.isSelectable, world.FindInRect(area));
            // Compares each unit's AbilityGroup with the requested option by F# structural
            // equality, not by reference.
            var matching = SeqModule.Filter(FuncConvert.FromFunc<IUnit, bool>(unit => LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(unit.AbilityGroup, abilityGroup)), selectable);
            return SeqModule.ToList(matching);
        }

        /// Whether a point lies in the rectangle spanned by two corners, given in either order.
        [Serializable]
        internal sealed class RectContainsPredicate : FSharpFunc<Vec, bool>
        {
            public Vec corner1;
            public Vec corner2;

            internal RectContainsPredicate(Vec corner1, Vec corner2)
            {
                this.corner1 = corner1;
                this.corner2 = corner2;
            }

            /// <summary>
            /// Bounds are inclusive, and Min/Max let the corners come in either order. For corners
            /// (4,1) and (0,3), the point (2,3) passes because 0≤2≤4 and 1≤3≤3.
            /// </summary>
            public override bool Invoke(Vec pos) =>
                pos.X >= Math.Min(corner1.X, corner2.X) && pos.X <= Math.Max(corner1.X, corner2.X)
                && pos.Y >= Math.Min(corner1.Y, corner2.Y) && pos.Y <= Math.Max(corner1.Y, corner2.Y);
        }

        [Serializable]
        internal sealed class UnitPositionPredicate : FSharpFunc<IUnit, bool>
        {
            public FSharpFunc<Vec, bool> predicate;

            internal UnitPositionPredicate(FSharpFunc<Vec, bool> predicate)
            {
                this.predicate = predicate;
            }

            public override bool Invoke(IUnit unit) => predicate.Invoke(unit.Pos);
        }
    }
}
