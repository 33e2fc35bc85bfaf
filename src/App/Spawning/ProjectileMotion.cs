/*
 * Holds function objects that move projectiles and work on a bound projectile's optional core. The
 * projectile step mutates a Projectile's Pos in place, moving it along its heading by speed times
 * the context's time step. The other closures take or return Core values: one copies a core with a
 * new position, one advances it by a fixed dt, one emits a trail particle, one stores an optional
 * core back onto the projectile, and two read velocity and its angle. Each captures its inputs as
 * fields in its constructor, and the projectile it references is read and written only when Invoke
 * runs.
 */
using Telnobex.Geometry;
using Microsoft.FSharp.Core;

namespace App.Spawning
{
    static class ProjectileMotion
    {
        /// <summary>
        /// Pos is read when Invoke runs, not at construction, so invoking the same instance twice
        /// moves the projectile two steps.
        /// </summary>
        [System.Serializable]
        internal sealed class AdvanceStep : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
        {
            public Telnobex.Unit.Projectile @this;
            public Telnobex.DomainTypes.IContext ctx;
            internal AdvanceStep(Telnobex.Unit.Projectile _this, Telnobex.DomainTypes.IContext _ctx)
            {
                @this = _this;
                ctx = _ctx;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0)
            {
                var @this = this.@this;
                var _ctx = this.ctx;
                {
                    Telnobex.Geometry.DomainTypes.Vec a, b, c;

                    // The new position is a + heading * speed * Dt; for example, Pos (1,1),
                    // Heading 0, speed 4 and Dt 0.5 give (3,1).
                    Telnobex.Geometry.DomainTypes.Vec y = @this.Pos;
                    a = y;

                    // Rotating the x-axis unit vector by Heading gives a length-1 heading, so the step
                    // length depends only on speed and Dt; for example, speed 4 and Dt 0.5 move
                    // the projectile 2 units.
                    Telnobex.Geometry.DomainTypes.Vec l = Vec.rotate(@this.Heading, Telnobex.Geometry.DomainTypes.vec(1.0, 0));
                    double r = @this.speed;
                    b = l * r;

                    double w = _ctx.Dt;
                    c = b * w;

                    @this.Pos = a + c;
                }
                // F# represents its unit value as null, so returning null is the normal unit
                // result.
                return null;
            }
        }
    }

    /// <summary>
    /// The steps a BoundProjectile takes on its optional core.
    /// </summary>
    static class ProjectileClosures
    {
        /// <summary>
        /// Builds a new Core that differs only in pos, copying velocity, target, speed and delay
        /// from the given core without changing it.
        /// </summary>
        [System.Serializable]
        internal sealed class ReplacePosition : FSharpFunc<Telnobex.Unit.BoundProjectileModule.Core, Telnobex.Unit.BoundProjectileModule.Core>
        {
            public Telnobex.Geometry.DomainTypes.Vec pos;
            internal ReplacePosition(Telnobex.Geometry.DomainTypes.Vec pos)
            {
                this.pos = pos;
            }

            public override Telnobex.Unit.BoundProjectileModule.Core Invoke(Telnobex.Unit.BoundProjectileModule.Core core)
            {
                return new Telnobex.Unit.BoundProjectileModule.Core(pos, core.velocity, core.target, core.speed, core.delay);
            }
        }

        /// <summary>
        /// Fixing dt lets BoundProjectileModule.advance be passed where a one-argument function is
        /// needed; its optional result is returned unchanged.
        /// </summary>
        [System.Serializable]
        internal sealed class AdvanceCoreClosure : FSharpFunc<Telnobex.Unit.BoundProjectileModule.Core, FSharpOption<Telnobex.Unit.BoundProjectileModule.Core>>
        {
            public double dt;
            internal AdvanceCoreClosure(double dt)
            {
                this.dt = dt;
            }

            public override FSharpOption<Telnobex.Unit.BoundProjectileModule.Core> Invoke(Telnobex.Unit.BoundProjectileModule.Core core)
            {
                return Telnobex.Unit.BoundProjectileModule.advance(dt, core);
            }
        }

        /// <summary>
        /// A moving core leaves one small square behind it, shifted sideways by rand of its size.
        /// </summary>
        [System.Serializable]
        internal sealed class SpawnTrailParticle : FSharpFunc<Telnobex.Unit.BoundProjectileModule.Core, Microsoft.FSharp.Core.Unit>
        {
            public Telnobex.Unit.BoundProjectile @this;
            public Telnobex.DomainTypes.IContext ctx;
            public double rand;
            internal SpawnTrailParticle(Telnobex.Unit.BoundProjectile @this, Telnobex.DomainTypes.IContext ctx, double rand)
            {
                this.@this = @this;
                this.ctx = ctx;
                this.rand = rand;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Telnobex.Unit.BoundProjectileModule.Core core)
            {
                // An F# option that is None is null, so a core without a velocity spawns no
                // particle.
                if (core.velocity != null)
                {
                    // back points against the velocity with length Radius; for example, velocity
                    // (10,0) and Radius 2 give back (-2,0).
                    Telnobex.Geometry.DomainTypes.Vec back = Vec.normalize(core.velocity.Value) * -@this.Radius;
                    // The sideways term is back turned a right angle and scaled by rand; with
                    // Radius 2 and rand 0.5 it is 1 unit long.
                    Telnobex.Geometry.DomainTypes.Vec pos = core.pos + back + Vec.rotate(global::Common.Pi * 0.5, back) * rand;
                    // The particle drifts opposite the core's velocity at a tenth of its speed,
                    // and its angle is rand times Pi.
                    ctx.Yield(Telnobex.Presentation.DomainTypes.Particle.Any.NewSimple(new Telnobex.Presentation.DomainTypes.Particle.Simple(pos, Telnobex.Presentation.Color.projectile, 0.49f, core.velocity.Value * -0.1, Telnobex.Presentation.DomainTypes.SpriteImage.WhiteSquare, 4.0, 0.3, 0.3, rand * global::Common.Pi, 5.0)));
                }
                return null;
            }
        }

        /// <summary>
        /// Running this closure later sets the captured option, which may be None, as the
        /// projectile's core.
        /// </summary>
        [System.Serializable]
        internal sealed class AssignCore : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
        {
            public Telnobex.Unit.BoundProjectile @this;
            public FSharpOption<Telnobex.Unit.BoundProjectileModule.Core> core;
            internal AssignCore(Telnobex.Unit.BoundProjectile @this, FSharpOption<Telnobex.Unit.BoundProjectileModule.Core> core)
            {
                this.@this = @this;
                this.core = core;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0)
            {
                @this.core = core;
                return null;
            }
        }

        /// <summary>
        /// Has no state and returns the core's velocity option as it is.
        /// </summary>
        [System.Serializable]
        internal sealed class GetVelocity : FSharpFunc<Telnobex.Unit.BoundProjectileModule.Core, FSharpOption<Telnobex.Geometry.DomainTypes.Vec>>
        {
            internal GetVelocity()
            {
            }

            public override FSharpOption<Telnobex.Geometry.DomainTypes.Vec> Invoke(Telnobex.Unit.BoundProjectileModule.Core core)
            {
                return core.velocity;
            }
        }

        /// <summary>
        /// Maps a vector to the angle that Vec.atan gives for it.
        /// </summary>
        [System.Serializable]
        internal sealed class VecAngle : FSharpFunc<Telnobex.Geometry.DomainTypes.Vec, double>
        {
            internal VecAngle()
            {
            }

            public override double Invoke(Telnobex.Geometry.DomainTypes.Vec v)
            {
                return Vec.atan(v);
            }
        }
    }
}
