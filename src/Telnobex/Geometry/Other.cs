/*
 * Declares an empty static class in the geometry namespace.
 */
using FSharpPlus;

namespace Telnobex.Geometry
{
    using static Telnobex.Geometry.DomainTypes;

    public static class Other
    {
    }
}
