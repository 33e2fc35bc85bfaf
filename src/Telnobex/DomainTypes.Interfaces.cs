/*
 * Declares the contracts that game code is written against: a clock, an abstract unit and a world.
 * A unit exposes its position, size, team, ranges, tags and UI data. It acts through Update,
 * Command, Damage and OnDeath, which take an IContext where they need one. IWorld lets callers
 * look up units near a point or within two bounds, and gives access to the map, selection,
 * resources and shared textures.
 */
using System;
using System.Collections.Generic;
using Telnobex.Presentation;
using Telnobex.Common;
using Telnobex.Geometry;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
namespace Telnobex
{
    public static partial class DomainTypes
    {
        /// <summary>
        /// Provides functionality to retrieve time.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.ObjectType)]
        public interface ITime
        {
            /// <summary>
            /// Implementations decide which clock Now reads.
            /// </summary>
            DateTime Now { get; }
        }

        /// <summary>
        /// Every member is abstract, so each concrete unit must supply all of them.
        /// </summary>
        [Serializable]
        [AbstractClass]
        [CompilationMapping(SourceConstructFlags.ObjectType)]
        public abstract class IUnit
        {
            /// <summary>
            /// Pos is the only settable member here; the other unit state is read-only through this
            /// type.
            /// </summary>
            public abstract Telnobex.Geometry.DomainTypes.Vec Pos { get; set; }

            public abstract double Radius { get; }

            public abstract bool Dead { get; }

            public abstract FSharpSet<DomainTypes.Tag> Tags { get; }

            /// <summary>
            /// Returns a function from unit to unit, which the caller may invoke after Update
            /// itself returns.
            /// </summary>
            public abstract FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> Update(DomainTypes.IContext ctx);

            [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
            public abstract void Render(Renderer r, Telnobex.Common.DomainTypes.Settings s, DomainTypes.Selection selection);

            /// <summary>
            /// The scheduling mode, the ability and the target vector arrive together as one tuple.
            /// </summary>
            [CompilationArgumentCounts(new int[] { 1, 1 })]
            public abstract void Command(DomainTypes.IContext ctx, Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec> x);

            public abstract DomainTypes.Team Team { get; }

            public abstract double Range { get; }

            public abstract double SpotRange { get; }

            public abstract double VisionRange { get; }

            public abstract void Damage(int dmg);

            public abstract void OnDeath(DomainTypes.IContext ctx);

            public abstract DomainTypes.UnitUIInfo UIInfo { get; }

            /// <summary>
            /// None when the unit has no ability group.
            /// </summary>
            public abstract FSharpOption<DomainTypes.AbilityGroup> AbilityGroup { get; }
        }

        [InterfaceAttribute]
        [CompilationMapping(SourceConstructFlags.ObjectType)]
        public interface IWorld
        {
            [CompilationArgumentCounts(new int[] { 1, 1 })]
            IEnumerable<DomainTypes.IUnit> Find(Telnobex.Geometry.DomainTypes.Vec p, double radius);

            Telnobex.Presentation.DomainTypes.IResourceManager ResourceManager { get; }

            DomainTypes.WorldMap Map { get; }

            bool IsLocked(DomainTypes.IUnit u);
            /// <summary>
            /// Unlike Find, the two Vec bounds are passed as a single tuple.
            /// </summary>
            IEnumerable<DomainTypes.IUnit> FindInRect(Tuple<Telnobex.Geometry.DomainTypes.Vec, Telnobex.Geometry.DomainTypes.Vec> tuple);

            DomainTypes.Selection Selection { get; }

            DomainTypes.CommonTextures CommonTextures { get; }
        }
    }
}
