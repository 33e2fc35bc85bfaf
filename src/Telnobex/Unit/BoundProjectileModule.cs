using System;
using Microsoft.FSharp.Core;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.Unit
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class BoundProjectileModule
    {
        /// <summary>
        /// A shot homing on its target. It waits out delay before it starts to move, and it has
        /// no velocity until then.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class Core
        {
            internal Vec pos;
            internal FSharpOption<Vec> velocity;
            internal DomainTypes.IUnit target;
            internal double speed;
            internal double delay;

            public Core(Vec pos, FSharpOption<Vec> velocity, DomainTypes.IUnit target, double speed, double delay)
            {
                this.pos = pos;
                this.velocity = velocity;
                this.target = target;
                this.speed = speed;
                this.delay = delay;
            }
        }

        public static Core create(Vec pos, DomainTypes.IUnit target, double speed, double delay)
        {
            return new Core(pos, null, target, speed, delay);
        }

        /// <summary>
        /// One step of dt towards the target's current position; None once the step reaches the
        /// target's edge, which is the hit.
        /// </summary>
        public static FSharpOption<Core> advance(double dt, Core core)
        {
            if (core.delay > 0.0)
            {
                return FSharpOption<Core>.Some(new Core(core.pos, core.velocity, core.target, core.speed, core.delay - dt));
            }
            Vec toTarget = core.target.Pos - core.pos;
            if (Telnobex.Geometry.Vec.length(toTarget) - core.target.Radius <= core.speed * dt)
            {
                return null;
            }
            Vec velocity = Telnobex.Geometry.Vec.normalize(toTarget) * core.speed;
            return FSharpOption<Core>.Some(new Core(core.pos + velocity * dt, FSharpOption<Vec>.Some(velocity), core.target, core.speed, 0.0));
        }

        public static Vec visualPos(Core core)
        {
            return core.pos;
        }
    }
}
