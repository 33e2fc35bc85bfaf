using Microsoft.FSharp.Core;

namespace Telnobex.Common
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class RectangleI
    {
        public static int area(DomainTypes.VecI rect_0, DomainTypes.VecI rect_1)
        {
            // Uses only rect_1 as the size, width times height; rect_0 does not affect the result.
            return rect_1.buh * rect_1.bui;
        }
    }
}
