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
        internal Texture2D texture;
        internal Vec Location;

        public override Vec Pos
        {
            get { return Location; }
            set { Location = value; }
        }

        public override FSharpFunc<Unit, Unit> Update(DomainTypes.IContext ctx)
        {
            return new IdentityFunctionsSecond.IdentityUnitFunctionSecond();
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
