using System;
using Microsoft.FSharp.Core;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.Presentation {
  [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
  public static class Tail {
    /// <summary>
    /// Linear interpolation with caller-supplied operators: (dest - from) * prog + from. From 2 to
    /// 10 at prog 0.25 gives 8 * 0.25 + 2 = 4.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1, 1})]
    public static f Compose<a, b, c, d, e, f>(FSharpFunc<e, FSharpFunc<d, f>> op_Addition, FSharpFunc<b, FSharpFunc<a, e>> op_Multiply, FSharpFunc<c, FSharpFunc<d, b>> op_Subtraction, a prog, c dest, d from) {
      e g;
      // The difference must come first; the supplied subtraction need not be symmetric.
      b i = FSharpFunc<c, d>.InvokeFast<b>(op_Subtraction, dest, from);
      g = FSharpFunc<b, a>.InvokeFast<e>(op_Multiply, i, prog);
      return FSharpFunc<e, d>.InvokeFast<f>(op_Addition, g, from);
    }

    /// <summary>
    /// The tail's point trails the unit: it eases toward pos plus the offset turned by rotation,
    /// closing speed * dt of the gap per step, and faces the unit.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1, 1, 1})]
    public static DomainTypes.Tail update(double dt, Vec pos, double rotation, DomainTypes.Tail @this) {
      var target = pos + Geometry.Vec.rotate(rotation, @this.tailOffset);
      var newPos = Compose(FuncConvert.FromFunc<Vec, Vec, Vec>((a, b) => a + b), FuncConvert.FromFunc<Vec, double, Vec>((v, k) => v * k),
        FuncConvert.FromFunc<Vec, Vec, Vec>((a, b) => a - b), Math.Min(1.0, @this.tailSpeed * dt), target, @this.tailPos);
      return new DomainTypes.Tail(@this.tailSpeed, @this.tailOffset, Geometry.Vec.normalize(pos - newPos), newPos);
    }
  }
}
