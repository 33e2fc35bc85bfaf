/*
 * Implements an animated text button node. Handle turns pointer events into hover and press flags
 * and, for a selection that lands on the button, into the onClick action. Update eases fade,
 * pressure and strength toward their targets each frame. Render draws the outline, fill and
 * centred label, scaled and dimmed by those values. Kill sets dying, after which Update pushes
 * fade past ±1 until Dead turns true. ColorExtensions supplies the channel scaling used by every
 * node here.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telnobex.Geometry;
using Telnobex.Presentation;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Presentation.DomainTypes;
using Color = Microsoft.Xna.Framework.Color;
using Text_ = Telnobex.Presentation.DomainTypes.Text;
namespace Telnobex.UI.State {

internal static class ColorExtensions
{
    /// <summary>
    /// Scales R, G, B and alpha alike: a factor of 0.5 turns (200, 100, 50, 255) into (100, 50, 25,
    /// 127), because the cast to byte drops the fraction.
    /// </summary>
    internal static Color MultiplyIntensity(this Color color, double intensity)
    {
      return new Color((byte) (color.R * intensity), (byte) (color.G * intensity), (byte) (color.B * intensity), (byte) (color.A * intensity));
    }
}

[Serializable]
[CompilationMapping(SourceConstructFlags.ObjectType)]
public class Button<a> : INode<a>
{
    internal DomainTypes.ButtonInfo<a> Definition;

    internal DomainTypes.Transition CurrentTransition;

    internal SpriteFont font;

    internal double strength;

    internal double pressure;

    internal bool isHovering;

    internal bool isBeingPressed;

    /// <summary>
    /// Signed offset from the resting position. It is 0 when fully shown, and Dead reads true at 1
    /// or -1. Render uses 1 - |fade| as brightness and fade + 1 as a scale factor.
    /// </summary>
    internal double fade;

    internal bool dying;

    /// <summary>
    /// A new button starts beyond the edge of its fade, on the side its transition comes from; the
    /// diff numbers additions upward through the list, so the buttons appear one after another.
    /// </summary>
    public Button(IResourceManager rm, int index, DomainTypes.ButtonInfo<a> info, DomainTypes.Transition transition)
    {
      this.font = rm.Font("Glass Gauge");
      this.Definition = info;
      this.CurrentTransition = transition;
      // Index 0 starts at ±1.0 and index 2 at ±2.0. At 5 units per second, the third button
      // reaches 0 0.4 s after creation, 0.2 s after the first.
      this.fade = (transition.Tag == 1 ? 1.0 : -1.0) * (1.0 + 0.5 * index);
    }

    FSharpOption<DomainTypes.Pos> INode<a>.Pos
    {
      get
      {
        return FSharpOption<DomainTypes.Pos>.Some(this.Definition.pos);
      }
    }

    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[]
    {
      1,
      1
    })]
    FSharpOption<DomainTypes.UIResponse<a>> INode<a>.Handle(DomainTypes.Event @event, VecI resolution)
    {
      FSharpOption<VecI> fsharpOption1;
      FSharpOption<VecI> fsharpOption2;
      // A selection whose two corners both map onto this button fires onClick, with a null
      // argument, as an Action. Otherwise the event falls through to the checks below.
      if (@event.Tag == 3)
      {
        DomainTypes.Event.Select select = (DomainTypes.Event.Select) @event;
        fsharpOption1 = Element.posToScreen(resolution, this.Definition.pos, select.item2.Item1);
        if (fsharpOption1 != null)
        {
          fsharpOption2 = Element.posToScreen(resolution, this.Definition.pos, select.item2.Item2);
          if (fsharpOption2 != null)
            return FSharpOption<DomainTypes.UIResponse<a>>.Some(DomainTypes.UIResponse<a>.NewAction(this.Definition.onClick.Invoke(null)));
        }
      }
      // A move over the button sets hover but returns None, so nodes behind still see the move. A
      // move elsewhere reaches case 0 and clears hover.
      if (@event.Tag == 0)
      {
        DomainTypes.Event.MouseMove mouseMove = (DomainTypes.Event.MouseMove) @event;
        fsharpOption1 = Element.posToScreen(resolution, this.Definition.pos, mouseMove.item1);
        if (fsharpOption1 != null)
        {
          this.isHovering = true;
          return null;
        }
      }
      switch (@event.Tag)
      {
        case 0:
          this.isHovering = false;
          return null;
        // Only a tag-0 press on the button marks it pressed and returns Noop, which consumes the
        // press without producing an action.
        case 2:
          DomainTypes.Event.ButtonDown buttonDown = (DomainTypes.Event.ButtonDown) @event;
          if (buttonDown.item1.Tag == 0)
          {
            fsharpOption1 = Element.posToScreen(resolution, this.Definition.pos, buttonDown.item3);
            if (fsharpOption1 != null)
            {
              this.isBeingPressed = true;
              return FSharpOption<DomainTypes.UIResponse<a>>.Some(DomainTypes.UIResponse<a>.Noop);
            }
          }
          return null;
        default:
          // A release of the same press kind clears the press flag wherever the pointer is, so
          // releasing off the button does not leave it held down.
          if (@event.Tag == 1)
          {
            DomainTypes.Event.ButtonUp buttonUp = (DomainTypes.Event.ButtonUp) @event;
            if (buttonUp.item1.Tag == 0)
            {
              this.isBeingPressed = false;
              return null;
            }
          }
          return null;
      }
    }

    void INode<a>.Update(double dt)
    {
      bool flag = this.dying;
      DomainTypes.Transition transition = this.CurrentTransition;
      // While dying, fade moves away from 0 with no clamp until Dead turns true: Tag 1 heads to
      // -1, other transitions to +1. Otherwise fade is pulled toward 0 and clamped there. Example:
      // a resting button killed with Tag 1 reaches -1 after 0.2 s.
      if (flag)
      {
        if (transition.Tag == 1)
          this.fade -= 5.0 * dt;
        else
          this.fade += 5.0 * dt;
      }
      else if (transition.Tag == 1)
        this.fade = Math.Max(0.0, this.fade - 5.0 * dt);
      else
        this.fade = Math.Min(0.0, this.fade + 5.0 * dt);
      // pressure follows the press flag at 20 per second, so it fully sinks or recovers in 0.05 s.
      if (this.isBeingPressed)
        this.pressure = Math.Min(1.0, this.pressure + 20.0 * dt);
      else
        this.pressure = Math.Max(0.0, this.pressure - 20.0 * dt);
      // strength rises at 10 per second while hovered or pressed and falls at 5 per second
      // otherwise, staying within [0, 1].
      if (!this.isHovering)
      {
        if (!this.isBeingPressed)
        {
          this.strength = Math.Max(0.0, this.strength - dt * 5.0);
          return;
        }
      }
      this.strength = Math.Min(1.0, this.strength + dt * 10.0);
    }

    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[]
    {
      1,
      1
    })]
    void INode<a>.Render(Renderer renderer, VecI resolution)
    {
      Tuple<VecI, VecI> tuple = Element.screenPos(resolution, this.Definition.pos);
      VecI size = tuple.Item2;
      VecI topLeft = tuple.Item1;
      // Scale factor: pressure shrinks the button by up to 10%, fade multiplies by fade + 1, and
      // strength grows it by up to 5%. Example: fade 0, pressure 1 and strength 1 give 0.9 × 1 ×
      // 1.05 = 0.945.
      double num = 1.0 - this.pressure * 0.1;
      double num2 = (this.fade + 1.0) * num;
      double num3 = (1.0 + this.strength * 0.05) * num2;
      VecI scaledSize = Vec.discrete(Telnobex.Geometry.DomainTypes.toVec(size) * num3);
      Color backgroundColor = this.Definition.color;
      string title = this.Definition.label.ToUpper();
      // Inset of the outline on each side is half of what the scale removes, so the outline stays
      // centred. With size 200×50 and scale 0.5, the insets are 50 and 12.
      int width = (int) (size.x * 0.5 * (1.0 - num3));
      int num4 = (int) (size.y * 0.5 * (1.0 - num3));
      // Closed outline of five points, with the first point repeated, drawn at brightness 1 -
      // |fade|.
      renderer.screenPaths.Add(new ScreenPath(Color.AntiqueWhite.MultiplyIntensity(Math.Max(0.0, 1 - Math.Abs(this.fade))), FSharpList<VecI>.Cons(topLeft + new VecI(width, num4), FSharpList<VecI>.Cons(topLeft + new VecI(size.x - width, num4), FSharpList<VecI>.Cons(topLeft + size - new VecI(width, num4), FSharpList<VecI>.Cons(topLeft + new VecI(width, size.y - num4), FSharpList<VecI>.Cons(topLeft + new VecI(width, num4), FSharpList<VecI>.Empty))))), 0.95f));
      // The fill is centred and 2 pixels smaller than the scaled size, at a depth 0.0001 below the
      // outline and label. Its colour runs from 70% at strength 0 to 100% at strength 1, then dims
      // with fade.
      renderer.sprites.Add(new Sprite(SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + (size / 2), scaledSize - new VecI(2, 2))), 0.0, backgroundColor.MultiplyIntensity((1 - this.strength) * 0.3 + 0.7).MultiplyIntensity(Math.Max(0.0, 1.0 - Math.Abs(this.fade))), 0.95f - 0.0001f, SpriteImage.WhiteSquare));
      // Label scale is half of resolution.x/800 times the node scale, so an 800-wide screen at
      // scale 1 draws at 0.5. The measured text is centred in the unscaled box.
      float floatingScaling = resolution.x / 800f / 2f * (float) num3;
      Vector2 vector = this.font.MeasureString(title) * floatingScaling;
      int x = (size.x - (int) vector.X) / 2;
      int y = (size.y - (int) vector.Y) / 2;
      renderer.texts.Add(new Text_(title, SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + new VecI(x, y), size)), this.font, Color.AntiqueWhite.MultiplyIntensity(Math.Max(0.0, 1 - Math.Abs(this.fade))), 0.95f, floatingScaling));
    }

    FSharpOption<DomainTypes.UIResponse<a>> INode<a>.Poll(VecI _arg1)
    {
      return null;
    }

    void INode<a>.Set(DomainTypes.Element<a> newInfo)
    {
      if (newInfo.Tag != 0)
        throw new Exception("Invalid case fed to set");
      // Only Definition is replaced, so fade, pressure, hover and press state carry over across
      // updates.
      this.Definition = ((DomainTypes.Element<a>.Button) newInfo).item;
    }

    bool INode<a>.Dead
    {
      get
      {
        // True once fade is at or beyond either edge.
        if (this.fade >= 1.0)
          return true;
        return this.fade <= -1.0;
      }
    }

    void INode<a>.Kill(DomainTypes.Transition newTransition)
    {
      this.CurrentTransition = newTransition;
      this.dying = true;
    }
}

}
