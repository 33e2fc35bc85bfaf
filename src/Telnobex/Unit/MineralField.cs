/*
 * Defines a neutral resource unit whose Amount is drawn down by Mine and which counts as dead once
 * that amount is zero or below. Unlike Dummy it keeps the world, because Tags asks the world on
 * every read whether this field is locked. Pos is a plain field, Update ignores the context, and
 * Render draws one fixed-size sprite at the position.
 */
using System;
using App.Spawning;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Graphics;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using Settings = Telnobex.Common.DomainTypes.Settings;
using Sprite = Telnobex.Presentation.DomainTypes.Sprite;
using SpriteTarget = Telnobex.Presentation.DomainTypes.SpriteTarget;
using SpriteImage = Telnobex.Presentation.DomainTypes.SpriteImage;
using Renderer = Telnobex.Presentation.Renderer;

namespace Telnobex.Unit
{
    /// <summary>
    /// A resource node that stays in place; its update returns a function that changes nothing.
    /// </summary>
    [Serializable]
    public class MineralField : DomainTypes.IUnit
    {
        /// <summary>
        /// Kept only for the lock check in Tags.
        /// </summary>
        internal DomainTypes.IWorld world;
        internal Texture2D texture;
        /// <summary>
        /// Remaining resource. It starts at the constructor amount with no check, so a start of
        /// zero or below makes the field Dead at once.
        /// </summary>
        internal int Amount;
        internal Vec Location;

        public MineralField(DomainTypes.IWorld world, Vec pos, int amount)
        {
            this.world = world;
            texture = world.ResourceManager.Texture("Minerals");
            Amount = amount;
            Location = pos;
        }

        /// <summary>
        /// Takes up to amount from the field and returns what was taken.
        /// </summary>
        public int Mine(int amount)
        {
            // Min caps the take at what is left. With Amount 3, Mine(5) takes 3 and leaves 0, so
            // Dead turns true. With Amount 10, Mine(4) takes 4 and leaves 6.
            int mined = Math.Min(amount, Amount);
            Amount -= mined;
            return mined;
        }

        public override double Radius => 15d;
        /// <summary>
        /// The test uses &lt;= rather than ==, so a start below zero also counts as dead.
        /// </summary>
        public override bool Dead => Amount <= 0;
        /// <summary>
        /// A field locked by a worker (Effect.TryLock) counts as InUse until it is unlocked.
        /// </summary>
        public override Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag> Tags => world.IsLocked(this)
            ? new Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag>(new[] { DomainTypes.Tag.Resource, DomainTypes.Tag.InUse })
            : new Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag>(new[] { DomainTypes.Tag.Resource });
        public override void Command(DomainTypes.IContext ctx, Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Vec> command)
        {
        }
        public override DomainTypes.Team Team => DomainTypes.Team.Neutral;
        public override double Range => 0d;
        public override double SpotRange => 0d;
        public override double VisionRange => 0d;
        public override void Damage(int amount)
        {
        }
        public override void OnDeath(DomainTypes.IContext ctx)
        {
        }
        /// <summary>
        /// The label embeds the current Amount, so it reads differently after each Mine.
        /// </summary>
        public override DomainTypes.UnitUIInfo UIInfo => new DomainTypes.UnitUIInfo("Minerals (" + Amount + ")", null, null, null, texture, 1d, 0d);
        public override FSharpOption<DomainTypes.AbilityGroup> AbilityGroup => null;

        public override Vec Pos
        {
            get { return Location; }
            set { Location = value; }
        }

        /// <summary>
        /// Ignores ctx: mining changes Amount through Mine, not through this update.
        /// </summary>
        public override FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> Update(DomainTypes.IContext ctx)
        {
            return new SpawnerHelpers.IdentityUnitFunc();
        }

        public override void Render(Renderer renderer, Settings _settings, DomainTypes.Selection _selection)
        {
            // Unrotated, at layer 0.49 like dummies, 0.01 below projectiles. The sprite spans the
            // diameter, twice Radius.
            renderer.sprites.Add(new Sprite(
                SpriteTarget.NewWorld((Pos, Telnobex.Geometry.Vec.xy(Radius * 2d))),
                0d,
                Telnobex.Presentation.Color.minerals,
                0.49f,
                SpriteImage.NewTexture(texture)));
        }
    }
}
