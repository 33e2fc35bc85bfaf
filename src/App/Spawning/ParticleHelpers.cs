/*
 * Two F# function objects for work on particle collections. LiveFilter keeps particles that
 * Particle.dead does not report as expired. ParticleUpdater holds one UpdateInfo and runs
 * Particle.update with it on each particle it is given.
 */
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace App.Spawning {
  static class ParticleHelpers
  {
    /// <summary>
    /// Predicate object: it returns true while a particle's remaining time is still above zero, as
    /// decided by Particle.dead.
    /// </summary>
    [System.Serializable]
    internal sealed class LiveFilter : FSharpFunc<Telnobex.Presentation.DomainTypes.Particle.Any, bool>
    {
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal LiveFilter() {
      }
      public override bool Invoke(Telnobex.Presentation.DomainTypes.Particle.Any x) {
        return !Telnobex.Presentation.Particle.dead(x);
      }
    }
    
    [System.Serializable]
    internal sealed class ParticleUpdater : FSharpFunc<Telnobex.Presentation.DomainTypes.Particle.Any, Telnobex.Presentation.DomainTypes.Particle.Any>
    {
      /// <summary>
      /// Per-step context, captured at construction, so one updater instance applies the same
      /// UpdateInfo to every particle it is invoked on.
      /// </summary>
      public Telnobex.Common.DomainTypes.UpdateInfo ctx;
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ParticleUpdater(Telnobex.Common.DomainTypes.UpdateInfo ctx) {
        this.ctx = ctx;
      }
      /// <summary>
      /// Delegates entirely to Particle.update, which dispatches on the particle's case and returns
      /// a new value rather than changing x.
      /// </summary>
      public override Telnobex.Presentation.DomainTypes.Particle.Any Invoke(Telnobex.Presentation.DomainTypes.Particle.Any x) {
        return Telnobex.Presentation.Particle.update(ctx, x);
      }
    }
  }
}
