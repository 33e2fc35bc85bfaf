/*
 * Defines an enemy-team unit that holds a position, draws one texture and ignores every command
 * and every damage amount. Pos reads and writes the Location field directly, so moving the unit
 * only changes where Render places its sprite. The texture is looked up once from the world's
 * resource manager when the unit is built, and later calls reuse it.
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
    /// A stationary target whose update returns a function that changes nothing.
    /// </summary>
    [Serializable]
    public class Dummy : DomainTypes.IUnit
    {
        /// <summary>
        /// Shared by Render and UIInfo, so both show the same image.
        /// </summary>
        internal Texture2D texture;
        internal Vec Location;

        public Dummy(DomainTypes.IWorld world, Vec pos)
        {
            // The world is used only for this lookup and is not stored.
            texture = world.ResourceManager.Texture("Target");
            Location = pos;
        }

        public override double Radius => 15d;
        /// <summary>
        /// An enemy that never dies: hits land on it and change nothing.
        /// </summary>
        public override bool Dead => false;
        /// <summary>
        /// Collidable is the only tag, and a new set is built on every read.
        /// </summary>
        public override Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag> Tags => new Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag>(new[] { DomainTypes.Tag.Collidable });
        public override void Command(DomainTypes.IContext ctx, Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Vec> command)
        {
        }
        public override DomainTypes.Team Team => DomainTypes.Team.Enemy;
        public override double Range => 0d;
        public override double SpotRange => 0d;
        public override double VisionRange => 0d;
        /// <summary>
        /// Any amount is discarded here, which is why Dead can stay false.
        /// </summary>
        public override void Damage(int amount)
        {
        }
        public override void OnDeath(DomainTypes.IContext ctx)
        {
        }
        /// <summary>
        /// The last value, Pi, matches the angle Render draws with; BoundProjectile passes its
        /// rotation in this position.
        /// </summary>
        public override DomainTypes.UnitUIInfo UIInfo => new DomainTypes.UnitUIInfo("Dummy", null, null, null, texture, 1d, global::Common.Pi);
        public override FSharpOption<DomainTypes.AbilityGroup> AbilityGroup => null;

        public override Vec Pos
        {
            get { return Location; }
            set { Location = value; }
        }

        /// <summary>
        /// Ignores ctx: no effects are yielded and no random values are drawn.
        /// </summary>
        public override FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> Update(DomainTypes.IContext ctx)
        {
            return new SpawnerHelpers.IdentityUnitFunc();
        }

        public override void Render(Renderer renderer, Settings _settings, DomainTypes.Selection selection)
        {
            // Drawn turned by Pi, a half turn, at layer 0.49, just under the 0.5 of projectiles.
            // Width and height are twice Radius.
            renderer.sprites.Add(new Sprite(
                SpriteTarget.NewWorld((Pos, Telnobex.Geometry.Vec.xy(Radius * 2d))),
                global::Common.Pi,
                Telnobex.Presentation.Color.neutral,
                0.49f,
                SpriteImage.NewTexture(texture)));
        }
    }
}
