/*
 * Helpers that decide how a unit is drawn and how it is classified. Colors come from whether the
 * unit is in the current selection and which team it is on. Team and tag checks are built as F#
 * function values, and several small ones are chained into the public isSelectable predicate. The
 * file also has an edge-to-edge range test and a fixed rotation through ability groups.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Unit
{
    public static class Unit
    {
        /// <summary>
        /// Walks the immutable F# list by reassigning the local parameter to each tail, so the
        /// caller's list is untouched. It returns false for an empty list, and object.Equals also
        /// handles null elements.
        /// </summary>
        internal static bool ListContains<T>(T element, FSharpList<T> list)
        {
            while (!list.IsEmpty)
            {
                if (object.Equals(element, list.Head))
                {
                    return true;
                }
                list = list.Tail;
            }
            return false;
        }

        public static Microsoft.Xna.Framework.Color color(DomainTypes.Selection selection, DomainTypes.IUnit @this)
        {
            if (ListContains(@this, selection.unitList))
            {
                // A selected unit gets the primary highlight only when its AbilityGroup is Some of
                // the selection's current group. A unit whose group is None, or a different group,
                // gets the plain selected color.
                return object.Equals(@this.AbilityGroup, FSharpOption<DomainTypes.AbilityGroup>.Some(selection.abilityGroup))
                    ? Telnobex.Presentation.Color.selectedPrimary
                    : Telnobex.Presentation.Color.selected;
            }
            // Unselected units are split only into enemy and everything else, so Neutral and
            // Friendly units both use the ally color.
            if (@this.Team.Equals(DomainTypes.Team.Enemy))
            {
                return Telnobex.Presentation.Color.enemy;
            }
            return Telnobex.Presentation.Color.ally;
        }

        /// <summary>
        /// Same team coloring as color, with the selection check left out.
        /// </summary>
        public static Microsoft.Xna.Framework.Color color2(DomainTypes.IUnit @this)
        {
            if (@this.Team.Equals(DomainTypes.Team.Enemy))
            {
                return Telnobex.Presentation.Color.enemy;
            }
            return Telnobex.Presentation.Color.ally;
        }

        public static FSharpFunc<DomainTypes.IUnit, bool> hasTag(DomainTypes.Tag tag)
        {
            // The returned predicate captures the tag and tests it against each unit's tag set.
            return FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(unit => unit.Tags.Contains(tag));
        }

        public static bool isEnemyOf(DomainTypes.IUnit target, DomainTypes.IUnit @this)
        {
            // Neutral on either side never counts as hostile. Otherwise any two different teams
            // are enemies, so Friendly against Enemy is true and Enemy against Enemy is false.
            return !@this.Team.Equals(DomainTypes.Team.Neutral)
                && !target.Team.Equals(DomainTypes.Team.Neutral)
                && !target.Team.Equals(@this.Team);
        }

        /// <summary>
        /// Range counts from edge to edge: the two radii are added to it.
        /// </summary>
        public static bool inRange(DomainTypes.IUnit target, double range, DomainTypes.IUnit @this)
        {
            // With range 5 and radii 1 and 2, the centers are tested against a proximity of 8.
            return Telnobex.Geometry.Vec.inProximity(@this.Pos, range + @this.Radius + target.Radius, target.Pos);
        }

        internal static readonly DomainTypes.Team FriendlyTeam = DomainTypes.Team.Friendly;

        internal static readonly FSharpFunc<DomainTypes.Team, bool> IsFriendlyTeam =
            FSharpFunc<DomainTypes.Team, bool>.FromConverter(team => FriendlyTeam.Equals(team));

        internal static readonly FSharpFunc<DomainTypes.IUnit, bool> IsFriendlyUnit =
            FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(unit => IsFriendlyTeam.Invoke(unit.Team));

        internal static readonly FSharpFunc<FSharpSet<DomainTypes.Tag>, bool> HasSelectableTagSet =
            FSharpFunc<FSharpSet<DomainTypes.Tag>, bool>.FromConverter(tags => Telnobex.Extensions.Set.hasCommonElement<DomainTypes.Tag>(Tag.selectable, tags));

        internal static readonly FSharpFunc<DomainTypes.IUnit, bool> HasSelectableTag =
            FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(unit => HasSelectableTagSet.Invoke(unit.Tags));

        /// <summary>
        /// A unit is selectable only when its team is Friendly and its tags share at least one
        /// element with Tag.selectable.
        /// </summary>
        public static FSharpFunc<DomainTypes.IUnit, bool> isSelectable { get; } =
            FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(value => IsFriendlyUnit.Invoke(value) && HasSelectableTag.Invoke(value));
    }

    public static class Tag
    {
        /// <summary>
        /// A unit needs just one of these three tags to pass the tag half of isSelectable.
        /// </summary>
        public static FSharpSet<DomainTypes.Tag> selectable { get; } =
            new FSharpSet<DomainTypes.Tag>(new[]
            {
                DomainTypes.Tag.Storage,
                DomainTypes.Tag.Offensive,
                DomainTypes.Tag.Miner
            });
    }

    public static class AbilityGroup
    {
        /// <summary>
        /// Starting point of the rotation that cycle steps through.
        /// </summary>
        public static DomainTypes.AbilityGroup init => DomainTypes.AbilityGroup.ProductionGroup;

        /// <summary>
        /// Moves one step through a fixed six-group order. KamiGroup wraps back to ProductionGroup,
        /// and the default branch sends any other tag there as well.
        /// </summary>
        public static DomainTypes.AbilityGroup cycle(DomainTypes.AbilityGroup group)
        {
            switch (group.Tag)
            {
                case DomainTypes.AbilityGroup.Tags.ProductionGroup:
                    return DomainTypes.AbilityGroup.WorkerGroup;
                case DomainTypes.AbilityGroup.Tags.WorkerGroup:
                    return DomainTypes.AbilityGroup.MarineGroup;
                case DomainTypes.AbilityGroup.Tags.MarineGroup:
                    return DomainTypes.AbilityGroup.WraithGroup;
                case DomainTypes.AbilityGroup.Tags.WraithGroup:
                    return DomainTypes.AbilityGroup.TankGroup;
                case DomainTypes.AbilityGroup.Tags.TankGroup:
                    return DomainTypes.AbilityGroup.KamiGroup;
                case DomainTypes.AbilityGroup.Tags.KamiGroup:
                default:
                    return DomainTypes.AbilityGroup.ProductionGroup;
            }
        }
    }
}
