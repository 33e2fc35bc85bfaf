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
        internal Vec Location;

        public override Vec Pos
        {
            get { return Location; }
            set { Location = value; }
        }

        /// <summary>
        /// Update itself changes nothing. The returned step carries this projectile and ctx for the
        /// caller to run.
        /// </summary>
        public override FSharpFunc<Unit, Unit> Update(DomainTypes.IContext ctx)
        {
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
