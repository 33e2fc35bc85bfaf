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
            // Filters to selectable units first, then to those whose ability group equals the
            // option passed, so None matches only units whose group is also None.
            var selectable = SeqModule.Filter(Telnobex.Unit.Unit.isSelectable, world.FindInRect(area));
            var matching = SeqModule.Filter(FuncConvert.FromFunc<IUnit, bool>(unit => LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(unit.AbilityGroup, abilityGroup)), selectable);
            return SeqModule.ToList(matching);
        }
    }
}
