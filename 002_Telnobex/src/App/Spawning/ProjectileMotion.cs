using Telnobex.Geometry;
using Microsoft.FSharp.Core;

namespace App.Spawning
{
    static class ProjectileMotion
    {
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

            /// <summary>
            /// Each call advances the projectile by one time step; calling twice moves it twice.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0)
            {
                var @this = this.@this;
                var _ctx = this.ctx;
                {
                    // Position only changes through the final assignment, so a zero Dt or speed
                    // leaves it unchanged.
                    Telnobex.Geometry.DomainTypes.Vec a, b, c;

                    Telnobex.Geometry.DomainTypes.Vec y = ((Telnobex.DomainTypes.IUnit)@this).Pos;
                    a = y;

                    // Rotating the x-axis unit vector by azd gives a length-1 heading, so the step
                    // length depends only on speed and Dt; for example, speed 4 and Dt 0.5 move
                    // the projectile 2 units.
                    Telnobex.Geometry.DomainTypes.Vec l = Vec.rotate(@this.azd, Telnobex.Geometry.DomainTypes.vec(1.0, 0));
                    double r = @this.speed;
                    b = l * r;

                    double w = _ctx.Dt;
                    c = b * w;

                    ((Telnobex.DomainTypes.IUnit)@this).Pos = a + c;
                }
                return null;
            }
        }
    }
}
