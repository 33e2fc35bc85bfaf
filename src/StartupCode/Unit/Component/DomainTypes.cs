/*
 * Keeps process-wide static state: a single shared ranged AI config and an integer unit count.
 */
namespace StartupCode.Unit.Component
{
    static class DomainTypes
    {
        internal static readonly global::Telnobex.Unit.Component.DomainTypes.RangedAI.Config RangedAiConfig = new global::Telnobex.Unit.Component.DomainTypes.RangedAI.Config();
        internal static int UnitCount = 0;
    }
}
