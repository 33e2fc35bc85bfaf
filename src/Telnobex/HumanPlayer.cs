namespace Telnobex
{
    using static Common.DomainTypes;
    using static DomainTypes;
    using global::System;
    using Microsoft.FSharp.Core;
    using global::System.Collections.Generic;
    using static Geometry.DomainTypes;
    using Microsoft.FSharp.Collections;
    using static Presentation.DomainTypes;
    using global::App.Spawning;
    using static Presentation.Camera;

    /// <summary>Human player implementation</summary>
    [Serializable]
    public partial class HumanPlayer
    {
        /// <summary>
        /// Player state is held as one immutable core; every setter and selection change builds a
        /// new core and carries the other fields over unchanged.
        /// </summary>
        internal HumanPlayerCore self;

        public HumanPlayer(WorldMap map)
        {
            self = HumanPlayerCoreModule.create(map);
        }

        /// <summary><see cref="Camera"/> property</summary>
        public Camera Camera
        {
            // Only the camera changes; the selection, groups, minerals and mouse state are copied
            // from the current core.
            set => self = new HumanPlayerCore(self.selection, value, self.groupList, self.minerals, self.mouseDown);
        }

        /// <summary>
        /// Selects units similar to units from specified region
        /// </summary>
        /// <param name="world">World</param>
        /// <param name="resolution">Resolution</param>
        /// <param name="rect">VecI tuple</param>
        // ReSharper disable once ParameterHidesMember
        public void SelectAlike(IWorld world, VecI resolution, Tuple<VecI, VecI> rect)
        {
            var area0 = rect.Item1;
            var area1 = rect.Item2;

            // If no unit is picked, this returns the current selection, so the selection stays as
            // it was.
            FSharpList<IUnit> selection = findAlike(world, resolution, area0, area1);

            self = new HumanPlayerCore(Unit.Selection.set(selection, self.selection), self.camera, self.groupList, self.minerals, self.mouseDown);
        }

        /// <summary>
        /// Appends to selection all units similar to units from specified region
        /// </summary>
        /// <param name="world">World</param>
        /// <param name="resolution">Resolution</param>
        /// <param name="rect">VecI tuple</param>
        // ReSharper disable once ParameterHidesMember
        public void SelectAppendAlike(IWorld world, VecI resolution, Tuple<VecI, VecI> rect)
        {
            var area0 = rect.Item1;
            var area1 = rect.Item2;

            FSharpList<IUnit> selection = findAlike(world, resolution, area0, area1);
            var xser = self.selection;
            var yser = self.selection.unitList;

            // Except keeps only the found units not already selected, and these go after the
            // current ones. Already selected units keep their order and are never duplicated.
            self = new HumanPlayerCore(
                Unit.Selection.set(Operators.op_Append(yser, ListModule.Except(yser, selection)), xser),
                self.camera,
                self.groupList,
                self.minerals,
                self.mouseDown);
        }

        /// <summary>
        /// Selects all units from specified region
        /// </summary>
        /// <param name="world">World</param>
        /// <param name="resolution">Resolution</param>
        /// <param name="area">VecI tuple</param>
        // ReSharper disable once ParameterHidesMember
        public void Select(IWorld world, VecI resolution, Tuple<VecI, VecI> area)
        {
            FSharpList<IUnit> selection = findByRect(world, resolution, area.Item1, area.Item2);

            self = new HumanPlayerCore(Unit.Selection.set(selection, self.selection), self.camera, self.groupList, self.minerals, self.mouseDown);
        }

        /// <summary>
        /// Appends to selection all units from specified region
        /// </summary>
        /// <param name="world">World</param>
        /// <param name="resolution">Resolution</param>
        /// <param name="area">VecI tuple</param>
        // ReSharper disable once ParameterHidesMember
        public void SelectAppend(IWorld world, VecI resolution, Tuple<VecI, VecI> area)
        {
            FSharpList<IUnit> selection = findByRect(world, resolution, area.Item1, area.Item2);
            var units = self.selection.unitList;
            // Same merge as the alike append: new units go after the current ones, without
            // duplicates.
            self = new HumanPlayerCore(
                Unit.Selection.set(Operators.op_Append(units, ListModule.Except(units, selection)), self.selection),
                self.camera,
                self.groupList,
                self.minerals,
                self.mouseDown);
        }

        /// <summary>
        /// Cycle selection
        /// </summary>
        public void Cycle() => self = new HumanPlayerCore(Unit.Selection.cycle(self.selection), self.camera, self.groupList, self.minerals, self.mouseDown);

        /// <summary>
        /// <see cref="Minerals"/> property
        /// </summary>
        public int Minerals { set => self = new HumanPlayerCore(self.selection, self.camera, self.groupList, value, self.mouseDown); }

        /// <summary>
        /// Only the midpoint of the dragged rectangle is used to pick a unit. Similar units are
        /// then searched for across the whole visible screen, not just inside the rectangle.
        /// </summary>
        internal FSharpList<IUnit> findAlike(IWorld world, VecI resolution, VecI tl, VecI br)
        {
            // The world area covered by the full screen, from the top-left pixel to the resolution
            // corner.
            var areaVec = new Tuple<Vec, Vec>(screenToWorld(new VecI(0, 0), resolution, self.camera), screenToWorld(resolution, resolution, self.camera));

            // This is the midpoint of the rectangle. For example, tl (10,20) and br (30,40) give
            // (-20,-20)/2 + (30,40) = (20,30).
            var screenMid = screenToWorld((tl - br) / 2 + br, resolution, self.camera);
            FSharpList<IUnit> filtered = SeqModule.ToList(SeqModule.Filter(Unit.Unit.isSelectable, world.FindInRect(areaVec)));

            // A null option means no unit was picked; the current selection is then returned
            // unchanged.
            if (Detail.trySelectOneUnit(screenMid, self.selection.unitList, filtered) is { } oneUnit)
                return UnitQuery.QueryUnits(world, areaVec, oneUnit.Value.AbilityGroup);

            return self.selection.unitList;
        }

        internal FSharpList<IUnit> findByRect(IWorld world, VecI resolution, VecI area0, VecI area1)
        {
            // The screen corners are converted with the current camera, so the result depends on
            // where the camera is when the call is made.
            var areaVec = new Tuple<Vec, Vec>(screenToWorld(area0, resolution, self.camera), screenToWorld(area1, resolution, self.camera));

            FSharpList<IUnit> filtered = SeqModule.ToList(SeqModule.Filter(Unit.Unit.isSelectable, world.FindInRect(areaVec)));

            var screenZero = areaVec.Item1;

            var result = ListModule.Filter(
                new UnitQuery.UnitPositionPredicate(new UnitQuery.RectContainsPredicate(areaVec.Item1, areaVec.Item2)),
                filtered);

            // An empty F# list has a null tail, so this branch runs when the rectangle contains no
            // unit. It then falls back to picking a single unit at the world point of the first
            // corner.
            if (result.TailOrNull == null)
            {
                if (Detail.trySelectOneUnit(screenZero, self.selection.unitList, filtered) is { } oneUnit)
                    return FSharpList<IUnit>.Cons(oneUnit.Value, FSharpList<IUnit>.Empty);

                return self.selection.unitList;
            }

            return result;
        }
    }
}
