/*
 * Gathers the effects and particles that unit code yields through the IContext interface into two
 * lists, and supplies that code with the frame's delta time, random source and logging flag.
 */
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
        /// <summary>
        /// Both lists start empty and only grow here: each Yield appends in call order, keeps
        /// duplicates, and nothing in this class clears them.
        /// </summary>
        internal System.Collections.Generic.List<DomainTypes.Effect> effects = new System.Collections.Generic.List<DomainTypes.Effect>();
        internal System.Collections.Generic.List<Presentation.DomainTypes.Particle.Any> particles = new System.Collections.Generic.List<Presentation.DomainTypes.Particle.Any>();

        public Context(double dt, Common.DomainTypes.IRandom random, bool loggingEnabled)
        {
            this.DeltaTime = dt;
            this.random = random;
            this.loggingEnabled = loggingEnabled;
        }

        /// <summary>
        /// Members are explicit interface implementations, so they are reachable only through an
        /// IContext reference.
        /// </summary>
        void DomainTypes.IContext.Yield(DomainTypes.Effect effect) => effects.Add(effect);
        void DomainTypes.IContext.Yield(Presentation.DomainTypes.Particle.Any particle) => particles.Add(particle);
        bool DomainTypes.IContext.LoggingEnabled => loggingEnabled;
        Common.DomainTypes.IRandom DomainTypes.IContext.Random => random;
        double DomainTypes.IContext.Dt => DeltaTime;
    }
}
