using System;

namespace Telnobex.Unit
{
    [Serializable]
    public class Context : DomainTypes.IContext
    {
        /// <summary>
        /// Random source and elapsed time travel with the context so unit updates draw from it
        /// rather than global state.
        /// </summary>
        internal Common.DomainTypes.IRandom random;
        internal bool loggingEnabled;
        internal double DeltaTime;
    }
}
