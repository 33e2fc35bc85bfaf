/*
 * Draws status markers for a unit by adding sprites to the renderer's sprite list. It places a row
 * of buff icons above the unit, and, when the unit is in the current selection, a marker at each
 * queued ability target.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.Xna.Framework.Graphics;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using Sprite = Telnobex.Presentation.DomainTypes.Sprite;
using SpriteTarget = Telnobex.Presentation.DomainTypes.SpriteTarget;
using SpriteImage = Telnobex.Presentation.DomainTypes.SpriteImage;

namespace Telnobex.Unit.Component
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Indicators
    {
        /// <summary>
        /// One icon per active kind of buff in a row over the unit (range, damage, armour); a
        /// selected unit also marks each queued target with the flight indicator.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1, 1 })]
        public static void render<T>(Telnobex.Presentation.Renderer renderer, Telnobex.DomainTypes.CommonTextures textures, Telnobex.DomainTypes.Selection selection, T core) where T : DomainTypes.IWithThis, DomainTypes.IWithBuffs<T>, DomainTypes.IWithQueue<T>
        {
            Telnobex.DomainTypes.IUnit @this = core.This;
            // Pairs each buff test with its icon and keeps only the icons whose buff is non-zero,
            // so the row stays in range, damage, armour order.
            FSharpList<Texture2D> icons = ListModule.Choose(FSharpFunc<Tuple<bool, Texture2D>, FSharpOption<Texture2D>>.FromConverter(x => x.Item1 ? FSharpOption<Texture2D>.Some(x.Item2) : null),
                ListModule.OfArray(new[] {
                    Tuple.Create(Buffs.rangeBuff<T>(core) != 0.0, textures.VisionBuffIndicator),
                    Tuple.Create(Buffs.damageBuff<T>(core) != 0, textures.DamageBuffIndicator),
                    Tuple.Create(Buffs.armorBuff<T>(core) != 0, textures.ArmorBuffIndicator) }));
            int i = 0;
            foreach (Texture2D icon in icons)
            {
                // Centres the row on the unit: three icons get x offsets of -12, 0 and 12, two get
                // -6 and 6. Each icon sits 10 above the unit's top edge.
                Vec pos = @this.Pos + Telnobex.Geometry.DomainTypes.vec((i - (icons.Length - 1) * 0.5) * 12.0, -@this.Radius - 10.0);
                // Icons are 10 units square in world space, drawn at layer depth 0.6, while the
                // queue markers below use 0.5.
                renderer.sprites.Add(new Sprite(SpriteTarget.NewWorld(new ValueTuple<Vec, Vec>(pos, Telnobex.Geometry.Vec.xy(10.0))), 0.0, Microsoft.Xna.Framework.Color.White, 0.6f, SpriteImage.NewTexture(icon)));
                i++;
            }
            // Queue markers appear only while this unit is in the selection's unit list.
            if (Unit.ListContains(@this, selection.unitList))
            {
                foreach (Tuple<Common.DomainTypes.Ability, Vec> command in core.Queue.Get.abilities)
                {
                    // One marker per queued ability at its target vector, tinted with the selected
                    // colour.
                    renderer.sprites.Add(new Sprite(SpriteTarget.NewWorld(new ValueTuple<Vec, Vec>(command.Item2, Telnobex.Geometry.Vec.xy(10.0))), 0.0, Telnobex.Presentation.Color.selected, 0.5f, SpriteImage.NewTexture(textures.FlightIndicator)));
                }
            }
        }
    }
}
