/*
 * Draws one image sprite from an ImageInfo and keeps no animation state: Update does nothing, Kill
 * is ignored and Dead is always true. Handle only consumes left presses on clickable images. Set
 * swaps in new info, accepting only the tag-2 Element case.
 */
using System;
using Microsoft.FSharp.Core;
using Telnobex.Presentation;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Presentation.DomainTypes;
namespace Telnobex.UI.State {

[Serializable]
[CompilationMapping(SourceConstructFlags.ObjectType)]
public class Image<a> : INode<a>
{
    internal DomainTypes.ImageInfo Definition;

    public Image(DomainTypes.ImageInfo info)
    {
      this.Definition = info;
    }

    FSharpOption<DomainTypes.Pos> INode<a>.Pos => FSharpOption<DomainTypes.Pos>.Some(this.Definition.position);

    /// <summary>
    /// A clickable image takes a left press that lands on it, so the press does not reach the
    /// nodes behind it; other images let every event through.
    /// </summary>
    FSharpOption<DomainTypes.UIResponse<a>> INode<a>.Handle(DomainTypes.Event @event, VecI resolution)
    {
      if (this.Definition.clickable && @event is DomainTypes.Event.ButtonDown down && down.item1.IsLeft && Element.posToScreen(resolution, this.Definition.position, down.item3) != null)
        return FSharpOption<DomainTypes.UIResponse<a>>.Some(DomainTypes.UIResponse<a>.Noop);
      return null;
    }

    FSharpOption<DomainTypes.UIResponse<a>> INode<a>.Poll(VecI _arg1) => null;

    void INode<a>.Update(double _dt)
    {
    }

    bool INode<a>.Dead => true;

    void INode<a>.Kill(DomainTypes.Transition _arg1)
    {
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
      // The sprite is centred on the box and 2 pixels smaller in each axis. It uses the info's
      // rotation, colour and image, at 0.0001 below the info's depth.
      renderer.sprites.Add(new Sprite(SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + (size / 2), size - new VecI(2, 2))), this.Definition.rotation, this.Definition.color, this.Definition.depth - 0.0001f, this.Definition.image));
    }

    void INode<a>.Set(DomainTypes.Element<a> newInfo)
    {
      // Any other case throws; the new info takes effect at the next Render, since nothing is
      // cached.
      if (newInfo.Tag != 2)
        throw new Exception("Invalid case in set");
      this.Definition = ((DomainTypes.Element<a>.Image) newInfo).item;
    }
}

}
