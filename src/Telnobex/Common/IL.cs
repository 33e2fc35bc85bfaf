namespace Telnobex.Common.IL
{
    public static class VecIExtensions
    {
        /// <summary>
        /// Converts a VecI to a Vec through toVec, written as an extension method.
        /// </summary>
        public static Geometry.DomainTypes.Vec toDouble(this Common.DomainTypes.VecI @this) => Geometry.DomainTypes.toVec(@this);
    }
}
