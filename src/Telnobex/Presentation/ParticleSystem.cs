/*
 * Keeps the live particles in an F# list. Update advances each one with the frame's UpdateInfo and
 * drops the dead ones. Render draws them in list order, so Update decides which particles Render
 * sees.
 */
using System.Linq;
using Telnobex.Common;
using Telnobex.Geometry;
using static Telnobex.Presentation.DomainTypes;
using Telnobex.Presentation.IL;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Telnobex.Presentation {
    public class ParticleSystem {
        internal FSharpList<Telnobex.Presentation.DomainTypes.Particle.Any> particles =
            FSharpList<Telnobex.Presentation.DomainTypes.Particle.Any>.Empty;

        public void Update(Common.DomainTypes.UpdateInfo ctx) {
            // Each particle advances first and is then dropped once it is dead, so a
            // finished particle is never rendered again.
            var aliveParticles = SeqModule.Filter(
                FSharpFunc<Telnobex.Presentation.DomainTypes.Particle.Any, bool>.FromConverter(
                    particle => !Particle.dead(particle)), 
                SeqModule.Map(
                    FSharpFunc<Telnobex.Presentation.DomainTypes.Particle.Any, Telnobex.Presentation.DomainTypes.Particle.Any>.FromConverter(
                        particle => Particle.update(ctx, particle)),
                    particles));
            // Map and Filter are lazy sequences. ToList forces them here, which is when each
            // particle's update actually runs, once per particle.
            particles = SeqModule.ToList(aliveParticles);
        }
        
        public void Render(Renderer renderer) {
            var loopParticles = particles;
            // An empty F# list has a null TailOrNull, so the loop visits every non-empty node and
            // stops at the end without reading the empty list's head.
            while (loopParticles.TailOrNull != null) {
                var particle = loopParticles.HeadOrDefault;
                Particle.render(renderer, particle);
                loopParticles = loopParticles.TailOrNull;
            }
        }
    }
}
