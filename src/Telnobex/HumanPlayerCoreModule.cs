/*
 * Builds and updates the player-side state. Each result is a new HumanPlayerCore made from the old
 * one's fields. A group event either loads a numbered control group into the selection or writes
 * the current selection into a group. The exclusive variants also remove the selected units from
 * every other group, so those units end up only in the target group. Every group-changing event
 * goes through mapGroups, which keeps selection, camera, minerals and mouse state unchanged.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using UnitList = Microsoft.FSharp.Collections.FSharpList<Telnobex.DomainTypes.IUnit>;
using GroupList = Microsoft.FSharp.Collections.FSharpList<Microsoft.FSharp.Collections.FSharpList<Telnobex.DomainTypes.IUnit>>;
using GroupEvent = Telnobex.Common.DomainTypes.GroupEvent;

namespace Telnobex
{
    // This is the module for the HumanPlayerCore class functions.
    public static partial class HumanPlayerCoreModule
    {
        public static HumanPlayerCore create(DomainTypes.WorldMap map)
        {
            // Starts with an empty selection, a camera at the map's spawn position, ten empty
            // control groups (indices 0 to 9), 100 minerals and the mouse up.
            return new HumanPlayerCore(
                new DomainTypes.Selection(UnitList.Empty, Unit.AbilityGroup.init),
                new Presentation.DomainTypes.Camera(map.spawnPos, 1.0, 1.0, 1.0),
                ListModule.Initialize(10, FuncConvert.FromFunc<int, UnitList>(_ => UnitList.Empty)),
                100,
                false);
        }

        /// Possibly updates the selected or grouped units from a GroupEvent.
        public static HumanPlayerCore updateGroups(GroupEvent @event, HumanPlayerCore @this)
        {
            switch (@event)
            {
                case GroupEvent.Select select:
                {
                    var selection = @this.selection;
                    // Select leaves the groups untouched and only replaces the selection with the
                    // stored group. The index must be a valid position in groupList.
                    return new HumanPlayerCore(Unit.Selection.set(@this.groupList[select.Item], selection), @this.camera, @this.groupList, @this.minerals, @this.mouseDown);
                }
                case GroupEvent.ExclusiveCreate exclusiveCreate:
                {
                    var i = exclusiveCreate.Item;
                    var mapping = FuncConvert.FromFunc<int, UnitList, UnitList>((index, group) =>
                    {
                        if (index == i)
                            return @this.selection.unitList;
                        // List.except keeps the group's units that are not selected, and also
                        // drops duplicates within that group.
                        return ListModule.Except(@this.selection.unitList, group);
                    });

                    return mapGroups(FuncConvert.FromFunc<GroupList, GroupList>(groups => ListModule.MapIndexed(mapping, groups)), @this);
                }
                case GroupEvent.ExclusiveAppend exclusiveAppend:
                {
                    var i = exclusiveAppend.Item;
                    var mapping = FuncConvert.FromFunc<int, UnitList, UnitList>((index, group) =>
                    {
                        if (index == i)
                            return ListModule.Append(group, ListModule.Except(group, @this.selection.unitList));
                        return ListModule.Except(@this.selection.unitList, group);
                    });

                    return mapGroups(FuncConvert.FromFunc<GroupList, GroupList>(groups => ListModule.MapIndexed(mapping, groups)), @this);
                }
                case GroupEvent.Create create:
                {
                    var i = create.Item;
                    var elements = @this.selection.unitList;
                    // Unlike ExclusiveCreate, this leaves any selected units in the other groups.
                    return mapGroups(FuncConvert.FromFunc<GroupList, GroupList>(groups => Extensions.List.set(i, elements, groups)), @this);
                }
                case GroupEvent.Append append:
                {
                    var i = append.Item;
                    var elements = @this.selection.unitList;
                    // Uses the same append rule as ExclusiveAppend, but mapAt applies it to group
                    // i alone.
                    var fn = FuncConvert.FromFunc<UnitList, UnitList>(list => ListModule.Append(list, ListModule.Except(list, elements)));
                    return mapGroups(FuncConvert.FromFunc<GroupList, GroupList>(groups => Extensions.List.mapAt(i, fn, groups)), @this);
                }
            }

            // Reached by any GroupEvent case not matched above.
            throw new System.ArgumentOutOfRangeException(nameof(@event));
        }

        /// Replaces the groups with the result of f; every other field is kept.
        public static HumanPlayerCore mapGroups(FSharpFunc<GroupList, GroupList> f, HumanPlayerCore @this)
        {
            return new HumanPlayerCore(@this.selection, @this.camera, f.Invoke(@this.groupList), @this.minerals, @this.mouseDown);
        }
    }
}
