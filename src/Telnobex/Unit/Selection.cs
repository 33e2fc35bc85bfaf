/*
 * Keeps a selection's current ability group on a group that one of its living units actually has,
 * and builds the command panel shown for that group. set and cycle both build a new selection and
 * then pass it through alignAbilityGroup, so a selection made by either one never points at a
 * group that no living unit has, unless no living unit has any group. primaryCommandPalette loads
 * its textures and the shared commands once. It returns a curried function of minerals and
 * selection that takes the current group's units from primary and picks a panel builder from the
 * first of those units.
 */
using static Telnobex.Common.DomainTypes;
using Telnobex.Presentation;
using static Telnobex.Presentation.DomainTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DomainTypes = Telnobex.DomainTypes;
using Color = Microsoft.Xna.Framework.Color;

namespace Telnobex.Unit
{ 
    public static partial class Selection
    {
        /// <summary>
        /// Builds the set of groups held by living units, then steps the current group through
        /// AbilityGroup.cycle until it lands on one in that set. The loop ends only once cycle
        /// yields a member of the set. For example, if the group is tanks but only a producer and
        /// marines are alive, the group keeps stepping until it reaches one of those two.
        /// </summary>
        public static DomainTypes.Selection alignAbilityGroup(DomainTypes.Selection @this)
        {
            var group = @this.abilityGroup;
            // Dead units are filtered out before Choose, so a group held only by dead units is not
            // a target, and units whose AbilityGroup is None add nothing.
            var groups = new FSharpSet<DomainTypes.AbilityGroup>(Microsoft.FSharp.Collections.SeqModule.Choose(FSharpFunc<DomainTypes.IUnit, FSharpOption<DomainTypes.AbilityGroup>>.FromConverter((DomainTypes.IUnit unit) =>
            {
                return unit.AbilityGroup;
            }), Microsoft.FSharp.Collections.SeqModule.Filter<DomainTypes.IUnit>(FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(x => x.Dead == false), @this.unitList)));
            // With no living unit holding a group there is nothing to land on, so the selection
            // comes back unchanged, group included.
            if (groups.IsEmpty == false)
            {
                // The check runs before the first step, so a group that is already present is kept
                // as it is.
                for (; !groups.Contains(group);)
                {
                    group = AbilityGroup.cycle(group);
                }

                // Only the group changes; the unit list, dead units included, is carried over.
                return new DomainTypes.Selection(@this.unitList, group);
            }

            return @this;
        }

        /// <summary>
        /// The primary part of a selection: the units of its current ability group.
        /// </summary>
        public static IEnumerable<DomainTypes.IUnit> primary(DomainTypes.Selection @this)
        {
            // The group is wrapped in Some so Equals can compare it directly with each unit's
            // optional AbilityGroup; units with None never match.
            var group = FSharpOption<DomainTypes.AbilityGroup>.Some(@this.abilityGroup);
            return Microsoft.FSharp.Collections.SeqModule.Filter(FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(unit => group.Equals(unit.AbilityGroup)), @this.unitList);
        }

        /// <summary>
        /// The old group is tried first: if any living unit in the new list still has it, it stays,
        /// otherwise alignment moves to the next group in cycle order that is present.
        /// </summary>
        public static DomainTypes.Selection set(FSharpList<DomainTypes.IUnit> units, DomainTypes.Selection @this)
        {
            return alignAbilityGroup(new DomainTypes.Selection(units, @this.abilityGroup));
        }

        public static DomainTypes.Selection cycle(DomainTypes.Selection @this)
        {
            // Advances exactly one step, then lets alignment skip any groups nobody holds. If no
            // living unit has a group, the advanced group is kept as it is.
            return alignAbilityGroup(new DomainTypes.Selection(@this.unitList, AbilityGroup.cycle(@this.abilityGroup)));
        }

        /// <summary>
        /// Kami casts (range, damage and armour buffs, as KamiCoreModule.perform reads Ability1 to
        /// 3) before the shared commands; each cast costs 50 energy, so they are offered while a
        /// kami of the group has that much.
        /// </summary>
        internal static FSharpList<DomainTypes.AbilityInfo> kamiAbilities(IResourceManager rm, FSharpList<DomainTypes.AbilityInfo> common, IEnumerable<DomainTypes.IUnit> primary)
        {
            // One status is shared by all three casts and is Available if any primary unit reports
            // energy of at least 50. Units with null energy count as lacking it, and 49.5 fails
            // while 50.0 passes.
            var status = Microsoft.FSharp.Collections.SeqModule.Exists(FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(unit => unit.UIInfo.energy != null && unit.UIInfo.energy.Value.Cur >= 50d), primary)
                ? AbilityStatus.NewAvailable(Color.Cyan) : AbilityStatus.NewUnavailable("Not enough energy");
            // The casts sit in row 0 and are put in front of the common list, whose entries sit in
            // rows 1 and below.
            return ListModule.Append(ListModule.OfArray(new[]
            {
                new DomainTypes.AbilityInfo(new VecI(0, 0), rm.Texture("Vision-Indicator"), Keys.Q, "RNG", "Range Buff\nIncrease the range of the target unit.", Ability.Ability1, AbilityTargeting.Aimed, status),
                new DomainTypes.AbilityInfo(new VecI(1, 0), rm.Texture("Fist"), Keys.W, "DMG", "Damage Buff\nIncrease the damage of the units in the area.", Ability.Ability2, AbilityTargeting.Aimed, status),
                new DomainTypes.AbilityInfo(new VecI(2, 0), rm.Texture("Armor-Indicator"), Keys.E, "ARM", "Armor Buff\nIncrease the armor of the units in the area.", Ability.Ability3, AbilityTargeting.Aimed, status)
            }), common);
        }

        /// <summary>
        /// The mineral checks use a strict greater-than, so the cost itself is not enough. With 100
        /// minerals Marine, Worker and Wraith are available, while Tank (over 100) and Kami (over
        /// 150) are not. When available is false, every build entry is unavailable and shows the
        /// same mineral message.
        /// </summary>
        internal static FSharpList<DomainTypes.AbilityInfo> BuildProducerAbilities(Microsoft.Xna.Framework.Graphics.Texture2D marineTexture, Microsoft.Xna.Framework.Graphics.Texture2D workerTexture, Microsoft.Xna.Framework.Graphics.Texture2D tankTexture, Microsoft.Xna.Framework.Graphics.Texture2D wraithTexture, Microsoft.Xna.Framework.Graphics.Texture2D kamiTexture, Microsoft.Xna.Framework.Graphics.Texture2D rallyPointTexutre, Microsoft.Xna.Framework.Graphics.Texture2D workerRallyPointTexture, Microsoft.Xna.Framework.Graphics.Texture2D abortIcon, DomainTypes.AbilityInfo attackMove, DomainTypes.AbilityInfo stop, DomainTypes.AbilityInfo hold, int resources, bool isProducing, bool available)
        {
            // A local iterator keeps the conditional Abort entry inline. It runs lazily and only
            // once, when ToList materialises it below.
            IEnumerable<DomainTypes.AbilityInfo> Generate()
            {
                yield return new DomainTypes.AbilityInfo(new VecI(0, 0), marineTexture, Keys.Q, "MRN", "Build Marine", Ability.Ability1, AbilityTargeting.SelfCast, available && resources > 50 ? AbilityStatus.NewAvailable(Color.Cyan) : AbilityStatus.NewUnavailable("Not enough minerals"));
                yield return new DomainTypes.AbilityInfo(new VecI(1, 0), workerTexture, Keys.W, "WRK", "Build Worker", Ability.Ability2, AbilityTargeting.SelfCast, available && resources > 50 ? AbilityStatus.NewAvailable(Color.Cyan) : AbilityStatus.NewUnavailable("Not enough minerals"));
                yield return new DomainTypes.AbilityInfo(new VecI(2, 0), tankTexture, Keys.E, "TNK", "Build Tank", Ability.Ability3, AbilityTargeting.SelfCast, available && resources > 100 ? AbilityStatus.NewAvailable(Color.Cyan) : AbilityStatus.NewUnavailable("Not enough minerals"));
                yield return new DomainTypes.AbilityInfo(new VecI(3, 0), wraithTexture, Keys.R, "WTH", "Build Wraith", Ability.Ability4, AbilityTargeting.SelfCast, available && resources > 75 ? AbilityStatus.NewAvailable(Color.Cyan) : AbilityStatus.NewUnavailable("Not enough minerals"));
                yield return new DomainTypes.AbilityInfo(new VecI(0, 2), kamiTexture, Keys.Z, "KMI", "Build Kami", Ability.Ability5, AbilityTargeting.SelfCast, available && resources > 150 ? AbilityStatus.NewAvailable(Color.Cyan) : AbilityStatus.NewUnavailable("Not enough minerals"));
                // Rally points carry no cost check and are always available.
                yield return new DomainTypes.AbilityInfo(new VecI(4, 0), rallyPointTexutre, Keys.Y, "RP", "Rally Point", Ability.RallyPoint, AbilityTargeting.Aimed, AbilityStatus.NewAvailable(Color.Yellow));
                yield return new DomainTypes.AbilityInfo(new VecI(4, 1), workerRallyPointTexture, Keys.U, "WRP", "Worker Rally Point", Ability.WorkerRallyPoint, AbilityTargeting.Aimed, AbilityStatus.NewAvailable(Color.Yellow));
                // The shared attack-move, stop and hold commands follow the build and rally
                // entries.
                foreach (var item in Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>.Cons(attackMove, Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>.Cons(stop, Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>.Cons(hold, Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>.Empty))))
                    yield return item;
                // Abort appears only while some unit of the group is producing.
                if (isProducing)
                {
                    yield return new DomainTypes.AbilityInfo(new VecI(4, 2), abortIcon, Keys.Escape, "ABT", "Abort\n            Cancel production of the current unit", Ability.Cancel, AbilityTargeting.SelfCast, AbilityStatus.NewAvailable(Color.Red));
                }
            }

            IEnumerable<DomainTypes.AbilityInfo> abilities = Generate();
            return Microsoft.FSharp.Collections.SeqModule.ToList(abilities);
        }

        /// <summary>
        /// tupledArg1 adds Siege Mode along with the shared commands, and tupledArg0 adds Unsiege.
        /// A mixed selection gets both. If every tank is mid-deploy, both flags are false and the
        /// list is empty, so not even stop or hold is offered. The second texture argument goes on
        /// Siege Mode and the first on Unsiege.
        /// </summary>
        internal static FSharpList<DomainTypes.AbilityInfo> BuildTankAbilities(Microsoft.Xna.Framework.Graphics.Texture2D texture, Microsoft.Xna.Framework.Graphics.Texture2D siegedTexture, DomainTypes.AbilityInfo attackMove, DomainTypes.AbilityInfo stop, DomainTypes.AbilityInfo hold, bool tupledArg0, bool tupledArg1)
        {
            IEnumerable<DomainTypes.AbilityInfo> Generate()
            {
                if (tupledArg1)
                {
                    foreach (var item in Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>.Cons(new DomainTypes.AbilityInfo(new VecI(0, 0), siegedTexture, Keys.Q, "SG", "Siege Mode\nMake the tank unable to move, but greatly increase damage\nand range.", Ability.Ability1, AbilityTargeting.SelfCast, AbilityStatus.NewAvailable(Color.Cyan)), Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>.Cons(attackMove, Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>.Cons(stop, Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>.Cons(hold, Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>.Empty)))))
                        yield return item;
                }

                if (tupledArg0)
                {
                    yield return new DomainTypes.AbilityInfo(new VecI(1, 0), texture, Keys.W, "USG", "Unsiege\nMake the tank able to move, but decrease damage and range.", Ability.Ability2, AbilityTargeting.SelfCast, AbilityStatus.NewAvailable(Color.Cyan));
                }
            }

            IEnumerable<DomainTypes.AbilityInfo> abilities = Generate();
            return Microsoft.FSharp.Collections.SeqModule.ToList(abilities);
        }

        public static FSharpFunc<int, FSharpFunc<DomainTypes.Selection, FSharpList<DomainTypes.AbilityInfo>>> primaryCommandPalette(IResourceManager rm)
        {
            // The textures are looked up once when the palette is created and then captured by the
            // returned closure for every later call.
            var marineTexture = rm.Texture("Marine-Icon");
            var workerTexture = rm.Texture("Worker");
            var tankTexture = rm.Texture("Tank");
            var wraithTexture = rm.Texture("X-Wing");
            var kamiTexture = rm.Texture("Kami");
            var rallyPointTexutre = rm.Texture("UI/Icon-Rally-Point");
            var workerRallyPointTexture = rm.Texture("UI/Icon-Worker-Rally-Point");
            var attackIcon = rm.Texture("UI/Icon-Attack");
            var stopIcon = rm.Texture("UI/Icon-Stop");
            var holdIcon = rm.Texture("UI/Icon-Hold");
            var abortIcon = rm.Texture("UI/Icon-Abort");
            var siegedTexture = rm.Texture("Tank");
            var wraithUnsiegeTexture = rm.Texture("Sentry");
            var attackMove = new DomainTypes.AbilityInfo(new VecI(0, 1), attackIcon, Keys.A, "ATK", "Attack-move", Ability.AttackMove, AbilityTargeting.Aimed, AbilityStatus.NewAvailable(Color.GreenYellow));
            var stop = new DomainTypes.AbilityInfo(new VecI(1, 1), stopIcon, Keys.S, "STP", "Stop", Ability.Stop, AbilityTargeting.SelfCast, AbilityStatus.NewAvailable(Color.GreenYellow));
            var hold = new DomainTypes.AbilityInfo(new VecI(2, 1), holdIcon, Keys.H, "HLD", "Hold Position", Ability.Stop, AbilityTargeting.SelfCast, AbilityStatus.NewAvailable(Color.GreenYellow));
            // The shared command list is returned as is for the groups with no own abilities, and
            // it is also the tail of the kami panel.
            var marine = ListModule.OfArray(new DomainTypes.AbilityInfo[] { attackMove, stop, hold });
            // FromFunc turns the two-argument lambda into a curried function taking minerals
            // first, then the selection.
            return FuncConvert.FromFunc((int minerals, DomainTypes.Selection selection) =>
            {
                var x = Selection.primary(selection);
                // tryHeadTail gives None, which is null here, when the current group has no units.
                // Otherwise the head decides the panel, since primary only yields units of one
                // group.
                var first = Telnobex.Extensions.Seq.tryHeadTail<DomainTypes.IUnit>(x);
                if (first != null)
                {
                    var id = first.Value.Item1;
                    // The switch is on the union case tag of the head unit's group. Its Value is
                    // present because primary only keeps units whose group is Some.
                    switch (id.AbilityGroup.Value.Tag)
                    {
                        case 0:
                            {
                                // Every unit of this group is cast to IProducer, and a unit that
                                // does not implement it throws InvalidCastException. Producing and
                                // Available are each "any unit" checks across the group.
                                return BuildProducerAbilities(marineTexture, workerTexture, tankTexture, wraithTexture, kamiTexture, rallyPointTexutre, workerRallyPointTexture, abortIcon, attackMove, stop, hold, minerals, Microsoft.FSharp.Collections.SeqModule.Exists(FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(unit => ((DomainTypes.IProducer)unit).IsProducing), x), Microsoft.FSharp.Collections.SeqModule.Exists(FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(unit => ((DomainTypes.IProducer)unit).Available), x));
                            }


                        case 2:
                            {
                                return marine;
                            }


                        case 1:
                            {
                                // Unsiege is offered if any tank is Deployed. Siege is offered if
                                // any tank is neither Deploying nor Deployed.
                                return BuildTankAbilities(siegedTexture, wraithUnsiegeTexture, attackMove, stop, hold, Microsoft.FSharp.Collections.SeqModule.Exists(FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(unit => unit.Tags.Contains(DomainTypes.Tag.Deployed)), x), Microsoft.FSharp.Collections.SeqModule.Exists(FSharpFunc<DomainTypes.IUnit, bool>.FromConverter(unit =>
                                {
                                    if (unit.Tags.Contains(DomainTypes.Tag.Deploying) == false)
                                    {
                                        return unit.Tags.Contains(DomainTypes.Tag.Deployed) == false;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }), x));
                            }


                        case 4:
                            {
                                return marine;
                            }


                        case 5:
                            {
                                // This group's panel is produced by kamiAbilities, given the shared command
                                // list and the primary units.
                                return kamiAbilities(rm, marine, x);
                            }


                        case 3:
                            {
                                return marine;
                            }


                    }

                    // Tags not matched above fall back to the shared commands.
                    return marine;
                }

                // An empty selection, or one with no units in its current group, gives an empty
                // panel.
                return ListModule.Empty<DomainTypes.AbilityInfo>();
            });
        }
    }
}
