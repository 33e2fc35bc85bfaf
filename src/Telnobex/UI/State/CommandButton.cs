/*
 * Draws an ability icon with its label, hotkey and tooltip, and turns a tag-0 press on it, or its
 * hotkey, into an ability request. Handle routes both triggers to activate. activate either flags
 * a refusal and returns a warning, or sets power and returns UseAbility, scheduled at the pointer
 * or as Aim depending on the targeting case. Update decays power and wrongPower, advances two
 * wrapping phases and eases strength, hover and focus. Render reads all of these to blend colours,
 * shake the icon and, for a highlighted ability, shrink a gold frame into place.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Telnobex.Geometry;
using Telnobex.Presentation;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Presentation.DomainTypes;
using Color = Microsoft.Xna.Framework.Color;
using Text_ = Telnobex.Presentation.DomainTypes.Text;
namespace Telnobex.UI.State {

[Serializable]
[CompilationMapping(SourceConstructFlags.ObjectType)]
public class CommandButton<a> : INode<a>
{
    internal DomainTypes.CommandButtonInfo<a> Definition;

    internal SpriteFont font;

    internal double strength;

    internal bool isHovering;

    internal double hover;

    internal double power;

    internal double wrongPower;

    internal double prog;

    /// <summary>
    /// Starts at 0 and is only ever raised by Update, so the highlight zoom in Render plays once
    /// per node.
    /// </summary>
    internal double focus;

    internal double highlightLfo;

    internal Texture2D background;

    public CommandButton(IResourceManager rm, DomainTypes.CommandButtonInfo<a> info)
    {
      this.font = rm.Font("Glass Gauge");
      this.background = rm.Texture("UI/Icon-Background");
      this.Definition = info;
    }

    FSharpOption<DomainTypes.Pos> INode<a>.Pos => FSharpOption<DomainTypes.Pos>.Some(this.Definition.position);

    FSharpOption<DomainTypes.UIResponse<a>> INode<a>.Poll(VecI _arg1) => null;

    /// <summary>
    /// Dead is always true and Kill does nothing, unlike Button, whose Dead follows its fade.
    /// </summary>
    bool INode<a>.Dead => true;

    void INode<a>.Kill(DomainTypes.Transition _arg1)
    {
    }

    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[]
    {
      1,
      1
    })]
    FSharpOption<DomainTypes.UIResponse<a>> INode<a>.Handle(DomainTypes.Event @event, VecI resolution)
    {
      CommandButton<a> instance = this;
      FSharpOption<VecI> fsharpOption;
      VecI mousePos;
      FSharpSet<DomainTypes.ButtonModifier> modifiers;
      // A tag-0 press on the icon activates with the position that posToScreen returned, not the
      // raw pointer position.
      if (@event.Tag == 2)
      {
        DomainTypes.Event.ButtonDown tmpRec = (DomainTypes.Event.ButtonDown) @event;
        if (tmpRec.item1.Tag == 0)
        {
          fsharpOption = Element.posToScreen(resolution, this.Definition.position, tmpRec.item3);
          if (fsharpOption != null)
          {
            mousePos = fsharpOption.Value;
            modifiers = tmpRec.item2;
            return instance.activate<a>(modifiers, mousePos);
          }
        }
      }
      // A key press matching the hotkey activates from anywhere, passing the pointer position
      // carried by the event.
      if (@event.Tag == 2)
      {
        DomainTypes.Event.ButtonDown tmpRec = (DomainTypes.Event.ButtonDown) @event;
        if (tmpRec.item1.Tag == 4)
        {
          DomainTypes.ButtonPress.Key keyPress = (DomainTypes.ButtonPress.Key) tmpRec.item1;
          Keys pressedKey = keyPress.item;
          if (this.Definition.hotkey == pressedKey)
          {
            mousePos = tmpRec.item3;
            modifiers = tmpRec.item2;
            return instance.activate<a>(modifiers, mousePos);
          }
        }
      }
      // Moves only update hover and are never consumed; every path that does not activate returns
      // None.
      if (@event.Tag == 0)
      {
        DomainTypes.Event.MouseMove mouseMove = (DomainTypes.Event.MouseMove) @event;
        mousePos = mouseMove.item1;
        FSharpOption<VecI> fsharpOption2 = Element.posToScreen(resolution, this.Definition.position, mousePos);
        this.isHovering = fsharpOption2 != null;
      }
      return null;
    }

    void INode<a>.Update(double dt)
    {
      // From construction, strength reaches 1 in 0.2 s and focus in 2 s, while power and
      // wrongPower drain from 1 in 0.4 s. prog and highlightLfo wrap at 1, one cycle per second.
      // hover holds at 1 while hovering and drains over about 0.33 s afterwards.
      this.strength = Math.Min(1.0, this.strength + dt * 5.0);
      this.power = Math.Max(0.0, this.power - dt * 2.5);
      this.wrongPower = Math.Max(0.0, this.wrongPower - dt * 2.5);
      this.prog = (this.prog + dt * 1.0) % 1.0;
      this.hover = !this.isHovering ? Math.Max(0.0, this.hover - 3.0 * dt) : 1.0;
      this.focus = Math.Min(this.focus + dt * 0.5, 1.0);
      this.highlightLfo = (this.highlightLfo + dt * 1.0) % 1.0;
    }

    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[]
    {
      1,
      1
    })]
    void INode<a>.Render(Renderer renderer, VecI resolution)
    {
      Tuple<VecI, VecI> tuple = Element.screenPos(resolution, this.Definition.position);
      VecI size = tuple.Item2;
      VecI topLeft = tuple.Item1;
      AbilityStatus availabilityStatus = this.Definition.status;
      // Icon colour follows status: gray when unavailable, gold when highlighted, otherwise the
      // colour carried by the Available case.
      Color icon = availabilityStatus.IsUnavailable ? Color.Gray : (availabilityStatus.IsHighlighted ? Color.Gold : ((AbilityStatus.Available) availabilityStatus).item);
      // The colour is blended with AntiqueWhite by power and with red by wrongPower, then scaled
      // by strength in all four channels.
      Color color1 = Telnobex.Presentation.Color.lerp(this.power, Color.AntiqueWhite, icon);
      Color color2 = Telnobex.Presentation.Color.lerp(this.wrongPower, Color.Red, color1);
      double num = this.strength;
      byte r = color2.R;
      byte g = color2.G;
      byte b = color2.B;
      byte alpha = color2.A;
      Color tint = new Color((byte) (r * num), (byte) (g * num), (byte) (b * num), (byte) (alpha * num));
      // Horizontal shake of wrongPower² × sin(16π·prog) × 5 display units, eight swings per
      // second. At wrongPower 1 and prog 1/32 it is 5; at wrongPower 0.5 the peak is 1.25, which
      // rounds to 1.
      VecI shake = Element.toDisplaySize(resolution, new VecI((int) Math.Round(this.wrongPower * this.wrongPower * Math.Sin(this.prog * global::Common.Pi * 16.0) * 5.0), 0));
      renderer.sprites.Add(new Sprite(SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + (size / 2) + shake, size / 2)), 0.0, tint, 0.95f - 0.0002f, SpriteImage.NewTexture(this.Definition.icon)));
      // Text scale is resolution.x/800/9. The label, its black copy and the hotkey text share the
      // offset (2, -2) at 800 wide and (4, -4) at 1600.
      float num2 = resolution.x / 800f / 9f;
      VecI labelOffset = Element.toDisplaySize(resolution, new VecI(0, 3));
      int num3 = (int) (resolution.x / 800f * 2f);
      int num4 = (int) (resolution.x / 800f * -2f);
      renderer.texts.Add(new Text_(this.Definition.label, SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + labelOffset + new VecI(num3, num4) + shake, size)), this.font, tint, 0.95f, num2));
      // Black copy sits one pixel down-right and 0.0001 lower in depth.
      renderer.texts.Add(new Text_(this.Definition.label, SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + labelOffset + new VecI(num3, num4) + new VecI(1, 1) + shake, size)), this.font, Color.Black, 0.95f - 0.0001f, num2));
      VecI vecI = Element.toDisplaySize(resolution, new VecI(0, 25));
      renderer.texts.Add(new Text_(this.Definition.hotkey.ToString(), SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + new VecI(num3, num4) + vecI + shake, size)), this.font, tint, 0.95f, num2));
      // The gold frame is 1 + 100·(1 - focus)² times the box: 101× at focus 0, 26× at 0.5, exact
      // size at 1. Because Update clamps focus to exactly 1, the equality test later passes and
      // the gold pulses with sin(π·highlightLfo).
      if (this.Definition.status.IsHighlighted)
      {
        renderer.sprites.Add(new Sprite(SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + (size / 2) + shake, Vec.discrete(Telnobex.Geometry.DomainTypes.toVec(size) * (1.0 + 100.0 * ((1.0 - this.focus) * (1.0 - this.focus)))))), 0.0, this.focus == 1.0 ? Color.Gold.MultiplyIntensity(Math.Sin(this.highlightLfo * global::Common.Pi)) : Color.Gold, 0.95f + 0.0001f, SpriteImage.NewTexture(this.background)));
      }
      // Background brightness follows the stronger of power and wrongPower, so it flashes after
      // each activation or refusal.
      renderer.sprites.Add(new Sprite(SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + (size / 2) + shake, size)), 0.0, tint.MultiplyIntensity(Math.Max(this.power, this.wrongPower)), 0.95f - 0.0002f, SpriteImage.NewTexture(this.background)));
      // All tooltip drawing is skipped once hover has drained to 0.
      if (this.hover <= 0.0)
        return;
      // The text reads as the hotkey in square brackets followed by the tooltip; its measured size
      // uses the same text scale as the label.
      string str = PrintfModule.PrintFormatToStringThen<string>(new PrintfFormat<string, Microsoft.FSharp.Core.Unit, string, string, Tuple<Keys, string>>("[%P()] %P()", new object[] { this.Definition.hotkey, this.Definition.tooltip }, null));
      VecI vecI1 = Vec.discrete(num2 * Vec.fromVector2(this.font.MeasureString(str)));
      // The backdrop and tooltip text appear only while the pointer is on the icon, their
      // brightness following hover. Both are placed from the box's top-right corner.
      if (this.isHovering)
      {
        renderer.sprites.Add(new Sprite(SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft - vecI1 / 2 + new VecI(size.x, 0), vecI1)), 0.0, Color.Black.MultiplyIntensity(this.hover), 0.99999f, SpriteImage.WhiteSquare));
        renderer.texts.Add(new Text_(str, SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft - vecI1 + new VecI(size.x, 0), vecI1)), this.font, Color.AntiqueWhite.MultiplyIntensity(this.hover), 1f, num2));
      }
      // This background layer is drawn whenever hover is above 0, so it fades out during the drain
      // after the pointer leaves.
      renderer.sprites.Add(new Sprite(SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + (size / 2) + shake, size)), 0.0, tint.MultiplyIntensity(this.hover), 0.95f - 0.0002f, SpriteImage.NewTexture(this.background)));
    }

    void INode<a>.Set(DomainTypes.Element<a> newInfo)
    {
      // Only the tag-1 Element case is accepted; animation state is kept across the swap.
      if (newInfo.Tag != 1)
        throw new Exception("Invalid case in set");
      this.Definition = ((DomainTypes.Element<a>.CommandButton) newInfo).item;
    }

    [CompilationArgumentCounts(new int[] {1, 1})]
    internal FSharpOption<DomainTypes.UIResponse<b>> activate<b>(FSharpSet<DomainTypes.ButtonModifier> modifiers, VecI mousePos)
    {
      // When the ability is unavailable, wrongPower = 1 starts the red flash and shake. The case's
      // string goes back as a Warning notification and the ability is not used.
      AbilityStatus availabilityStatus = this.Definition.status;
      if (availabilityStatus.IsUnavailable)
      {
        string str = ((AbilityStatus.Unavailable) availabilityStatus).item;
        this.wrongPower = 1.0;
        return FSharpOption<DomainTypes.UIResponse<b>>.Some(DomainTypes.UIResponse<b>.NewNotify(new Tuple<Telnobex.DomainTypes.Severity, string>(Telnobex.DomainTypes.Severity.Warning, str)));
      }
      // On success, any refusal flash is cleared and power is set to 1. Targeting tag 0 schedules
      // the ability at mousePos, with a schedule derived from the modifiers; other targeting cases
      // request Aim. Every path returns Some, so a triggering event is always consumed.
      this.wrongPower = 0.0;
      this.power = 1.0;
      return FSharpOption<DomainTypes.UIResponse<b>>.Some(this.Definition.targeting.Tag == 0 ? DomainTypes.UIResponse<b>.NewUseAbility(new Tuple<DomainTypes.AbilityUse, Ability>(DomainTypes.AbilityUse.NewScheduled(Helper.schedule(modifiers), mousePos), this.Definition.ability)) : DomainTypes.UIResponse<b>.NewUseAbility(new Tuple<DomainTypes.AbilityUse, Ability>(DomainTypes.AbilityUse.Aim, this.Definition.ability)));
    }
}

}
