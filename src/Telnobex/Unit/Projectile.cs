/*
 * Projectile is a neutral world unit drawn as a rotated sprite. Its texture is looked up once in
 * the constructor and reused by UIInfo and Render. It has no tags, no ranges and no ability group,
 * and it ignores commands and damage. Update hands the actual step to
 * ProjectileMotion.AdvanceStep, built from this instance and the context.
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
    /// A projectile whose Heading sets the sprite's rotation.
    /// </summary>
    [Serializable]
    public class Projectile : DomainTypes.IUnit
    {
        internal DomainTypes.IWorld world;
        internal Texture2D texture;
        internal double Heading;
        internal double speed;
        /// <summary>
        /// Location backs Pos, and the Pos setter writes it directly.
        /// </summary>
        internal Vec Location;

        public Projectile(DomainTypes.IWorld world, Vec pos, double heading, double speed)
        {
            this.world = world;
            // The constructor reads world.ResourceManager, so a null world throws here.
            texture = world.ResourceManager.Texture("Projectile");
            Heading = heading;
            this.speed = speed;
            Location = pos;
        }

        /// <summary>
        /// A radius of 4 gives an 8 by 8 world-space sprite in Render.
        /// </summary>
        public override double Radius => 4.0;

        /// <summary>
        /// Dead is constantly false, and Damage and OnDeath do nothing.
        /// </summary>
        public override bool Dead => false;

        public override Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag> Tags => Microsoft.FSharp.Collections.SetModule.Empty<DomainTypes.Tag>();

        public override void Command(DomainTypes.IContext ctx, Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Vec> command)
        {
        }

        public override DomainTypes.Team Team => DomainTypes.Team.Neutral;

        public override double Range => 0.0;

        public override double SpotRange => 0.0;

        public override double VisionRange => 0.0;

        public override void Damage(int amount)
        {
        }

        public override void OnDeath(DomainTypes.IContext ctx)
        {
        }

        public override DomainTypes.UnitUIInfo UIInfo => new DomainTypes.UnitUIInfo("Projectile", null, null, null, texture, 1.0, Heading);

        /// <summary>
        /// A null FSharpOption is None, so Selection.primary never matches this unit, and
        /// alignAbilityGroup's Choose skips it.
        /// </summary>
        public override FSharpOption<DomainTypes.AbilityGroup> AbilityGroup => null;

        public override Vec Pos
        {
            get { return Location; }
            set { Location = value; }
        }

        /// <summary>
        /// Update itself changes nothing. The returned step carries this projectile and ctx for the
        /// caller to run.
        /// </summary>
        public override FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> Update(DomainTypes.IContext ctx)
        {
            // A new step object is created on every call.
            return new ProjectileMotion.AdvanceStep(this, ctx);
        }

        public override void Render(Renderer renderer, Settings settings, DomainTypes.Selection _selection)
        {
            // Layer 0.5 matches the bound projectile and is 0.01 above dummies and mineral fields.
            renderer.sprites.Add(new Sprite(
                SpriteTarget.NewWorld((Pos, Telnobex.Geometry.Vec.xy(Radius * 2d))),
                Heading,
                Telnobex.Presentation.Color.projectile,
                0.5f,
                SpriteImage.NewTexture(texture)));
        }
    }
}
