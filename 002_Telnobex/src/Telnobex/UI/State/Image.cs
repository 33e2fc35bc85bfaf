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
      // The sprite is inset by 2 pixels and placed just below the requested depth, so it sorts
      // beneath anything drawn at that same depth.
      renderer.sprites.Add(new Sprite(SpriteTarget.NewScreen(new ValueTuple<VecI, VecI>(topLeft + (size / 2), size - new VecI(2, 2))), this.Definition.rotation, this.Definition.color, this.Definition.depth - 0.0001f, this.Definition.image));
    }

    void INode<a>.Set(DomainTypes.Element<a> newInfo)
    {
      // Only the Image case (Tag 2) is accepted, and any other element kind throws.
      if (newInfo.Tag != 2)
        throw new Exception("Invalid case in set");
      this.Definition = ((DomainTypes.Element<a>.Image) newInfo).item;
    }
}

}
