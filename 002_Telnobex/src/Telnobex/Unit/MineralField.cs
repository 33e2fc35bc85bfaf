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
        internal DomainTypes.IWorld world;
        internal Texture2D texture;
        internal int Amount;
        internal Vec Location;

        public override Vec Pos
        {
            get { return Location; }
            set { Location = value; }
        }

        public override FSharpFunc<Unit, Unit> Update(DomainTypes.IContext ctx)
        {
            return new IdentityFunctionsFirst.IdentityUnitFunction();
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
