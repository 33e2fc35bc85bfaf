/*
 * A shot bound to one target unit, dealing its damage once when its flight core runs out. The
 * optional core from BoundProjectileModule holds the motion. Update advances it with ctx.Dt, and
 * on the step where advancing returns None while a core existed, it yields one Damage effect.
 * Update does not store the new core; it returns a closure that assigns it, so the caller controls
 * when the change takes effect. With no core left, the shot is Dead, its position follows the
 * target and it draws nothing. It is neutral and ignores commands and damage.
 */
using System;
using App.Spawning;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Graphics;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using Settings = Telnobex.Common.DomainTypes.Settings;
using Sprite = Telnobex.Presentation.DomainTypes.Sprite;
using SpriteTarget = Telnobex.Presentation.DomainTypes.SpriteTarget;
using SpriteImage = Telnobex.Presentation.DomainTypes.SpriteImage;
using Renderer = Telnobex.Presentation.Renderer;

namespace Telnobex.Unit
{
    [Serializable]
    public class BoundProjectile : DomainTypes.IUnit
    {
        internal DomainTypes.IUnit target;
        internal double speed;
        internal int damage;
        internal Texture2D texture;
        /// <summary>
        /// None means the flight has ended, and Dead, Pos and Render all depend on it.
        /// </summary>
        internal FSharpOption<BoundProjectileModule.Core> core;

        /// <summary>
        /// The last argument is the time the shot waits before it starts to fly.
        /// </summary>
        public BoundProjectile(DomainTypes.IWorld world, Vec pos, DomainTypes.IUnit target, int damage, double speed, double delay)
        {
            this.target = target;
            this.speed = speed;
            this.damage = damage;
            texture = world.ResourceManager.Texture("Projectile");
            core = FSharpOption<BoundProjectileModule.Core>.Some(BoundProjectileModule.create(pos, target, speed, delay));
        }

        public override Vec Pos
        {
            // With no core left, the shot is where it hit its target.
            get { return core != null ? core.Value.pos : target.Pos; }
            set
            {
                // Only a live core takes the new position. Once the core is None, setting Pos has
                // no effect.
                core = OptionModule.Map<BoundProjectileModule.Core, BoundProjectileModule.Core>(
                    new ProjectileClosures.ReplacePosition(value), core);
            }
        }

        public override FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> Update(DomainTypes.IContext ctx)
        {
            FSharpOption<BoundProjectileModule.Core> advanced =
                OptionModule.Bind<BoundProjectileModule.Core, BoundProjectileModule.Core>(
                    new ProjectileClosures.AdvanceCoreClosure(ctx.Dt), core);

            // Damage is yielded only on the update where the core changes from Some to None.
            if (advanced == null && core != null)
            {
                ctx.Yield(DomainTypes.Effect.NewDamage(target, damage));
            }

            // Subtracting 0.5 centres the random value. It is drawn on every update, even when no
            // core remains.
            double rand = ctx.Random.Float() - 0.5;

            // A trail particle is spawned only while a core exists, and it is based on the core
            // from before this step.
            OptionModule.Iterate<BoundProjectileModule.Core>(
                new ProjectileClosures.SpawnTrailParticle(this, ctx, rand), core);

            // The field keeps its old value until the returned closure runs.
            return new ProjectileClosures.AssignCore(this, advanced);
        }

        public override void Render(Renderer renderer, Settings _settings, DomainTypes.Selection _selection)
        {
            FSharpOption<BoundProjectileModule.Core> current = core;
            FSharpOption<double> angle = rotation();

            // Nothing is drawn without both a core and a rotation. Rotation is None when the
            // velocity lookup gives None.
            if (current != null && angle != null)
            {
                renderer.sprites.Add(new Sprite(
                    SpriteTarget.NewWorld((BoundProjectileModule.visualPos(current.Value), Telnobex.Geometry.Vec.xy(Radius * 2d))),
                    angle.Value,
                    Telnobex.Presentation.Color.projectile,
                    0.5f,
                    SpriteImage.NewTexture(texture)));
            }
        }

        public override double Radius => 4.0;

        /// <summary>
        /// The shot is gone once its core is, i.e. after it hit.
        /// </summary>
        public override bool Dead => core == null;

        public override Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag> Tags => Microsoft.FSharp.Collections.SetModule.Empty<DomainTypes.Tag>();

        public override void Command(DomainTypes.IContext ctx, Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Vec> command)
        {
        }

        public override DomainTypes.Team Team => DomainTypes.Team.Neutral;

        public override double Range => 0.0;

        public override double SpotRange => 0.0;

        public override double VisionRange => 0.0;

        public override void Damage(int amount)
        {
        }

        public override void OnDeath(DomainTypes.IContext ctx)
        {
        }

        /// <summary>
        /// Uses a rotation of 0 when no velocity is available.
        /// </summary>
        public override DomainTypes.UnitUIInfo UIInfo => new DomainTypes.UnitUIInfo("Projectile", null, null, null, texture, 1.0, OptionModule.DefaultValue(0.0, rotation()));

        public override FSharpOption<DomainTypes.AbilityGroup> AbilityGroup => null;

        /// <summary>
        /// Gets the velocity from the core, if there is one, and turns it into an angle with
        /// VecAngle.
        /// </summary>
        internal FSharpOption<double> rotation()
        {
            return OptionModule.Map<Vec, double>(
                new ProjectileClosures.VecAngle(),
                OptionModule.Bind<BoundProjectileModule.Core, Vec>(new ProjectileClosures.GetVelocity(), core));
        }
    }
}
