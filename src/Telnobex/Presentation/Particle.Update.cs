/*
 * Advances particle records by one frame; each update returns a new record instead of changing the
 * old one. Simple particles move by their velocity and turn by their angular velocity, both scaled
 * by the frame's dt, and lose dt of remaining time. Death and move-indicator particles only lose
 * dt. Death.create draws a flavor from a shared random generator and fetches its explosion sprite
 * sheet and shield texture from the resource manager.
 */
using Microsoft.FSharp.Core;
using UpdateInfo = Telnobex.Common.DomainTypes.UpdateInfo;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace Telnobex.Presentation {
  public static partial class Particle {
    public static partial class Simple {
      /// <summary>Moves by its velocity and spins at its angular velocity while its time runs out.</summary>
      [CompilationArgumentCounts(new int[] {1, 1})]
      public static DomainTypes.Particle.Simple update(UpdateInfo ctx, DomainTypes.Particle.Simple @this) {
        // With dt 0.016 and velocity (100,0), the particle moves 1.6 units along x and loses 0.016
        // of remaining time.
        double dt = ctx.dt;
        return new DomainTypes.Particle.Simple(@this.simplePos + @this.simpleVelocity * dt, @this.simpleColor, @this.simpleLayer, @this.simpleVelocity, @this.simpleImage,
          @this.simpleSize, @this.simpleLifespan, @this.simpleRemaining - dt, @this.simpleRotation + @this.simpleAngularVelocity * dt, @this.simpleAngularVelocity);
      }
    }

    public static partial class Death {
      /// <summary>
      /// One generator shared by all death particles, created once, so successive deaths draw from
      /// one sequence.
      /// </summary>
      static readonly System.Random flavors = new System.Random();

      /// <summary>
      /// Only the remaining time changes; position, size, colour, lifespan, flavor and art stay as
      /// created.
      /// </summary>
      [CompilationArgumentCounts(new int[] {1, 1})]
      public static DomainTypes.Particle.Death update(UpdateInfo ctx, DomainTypes.Particle.Death @this) =>
        new DomainTypes.Particle.Death(@this.deathPos, @this.deathSize, @this.deathColor, @this.deathLifespan, @this.deathRemaining - ctx.dt,
          @this.deathFlavor, @this.deathExplosion, @this.deathShield);

      /// <summary>A half-second death effect of a random flavor (0 to 4, see render).</summary>
      [CompilationArgumentCounts(new int[] {1, 1, 1, 1})]
      public static DomainTypes.Particle.Any create(DomainTypes.IResourceManager rm, Vec pos, double size, XnaColor color) =>
        DomainTypes.Particle.Any.NewDeath(new DomainTypes.Particle.Death(pos, size, color, 0.5, 0.5, flavors.Next(0, 5),
          rm.SpriteSheet("Death-Explosion"), rm.Texture("Death-Shield")));
    }

    /// <summary>Serves the RallyIndicator case too, which carries the same record.</summary>
    public static partial class MoveIndicator {
      /// <summary>
      /// Only the remaining time changes; position, arrow and colour carry over.
      /// </summary>
      [CompilationArgumentCounts(new int[] {1, 1})]
      public static DomainTypes.Particle.MoveIndicator update(UpdateInfo ctx, DomainTypes.Particle.MoveIndicator @this) =>
        new DomainTypes.Particle.MoveIndicator(@this.indicatorPos, @this.indicatorRemaining - ctx.dt, @this.indicatorArrow, @this.indicatorColor);
    }
  }
}
