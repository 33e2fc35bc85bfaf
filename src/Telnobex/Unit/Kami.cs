/*
 * Defines two map units over the IUnit contract. Kami keeps its gameplay state in an immutable
 * KamiCore and replaces the whole core on every change: position goes through an Aether lens,
 * commands and updates through KamiCoreModule, and damage and minerals by copying fields into a
 * new core. Two Tail objects and an oscillator phase drive its three-segment pulsing sprite.
 * Spawner keeps plain mutable fields: a cooldown whose trigger spawns marines, health thresholds
 * that zero that cooldown, and a hit flag that adds one enemy marine near it on each update.
 */
using System;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using Ability = Telnobex.Common.DomainTypes.Ability;
using Renderer = Telnobex.Presentation.Renderer;
using Settings = Telnobex.Common.DomainTypes.Settings;
using List = Microsoft.FSharp.Collections.FSharpList<System.Tuple<Telnobex.Geometry.DomainTypes.Vec, double, double>>;
using Sprite = Telnobex.Presentation.DomainTypes.Sprite;
using Target = Telnobex.Presentation.DomainTypes.SpriteTarget;
using Image = Telnobex.Presentation.DomainTypes.SpriteImage;
using Module = Telnobex.Presentation.Particle;
using Any = Telnobex.Presentation.DomainTypes.Particle.Any;

namespace Telnobex.Unit
{

/// <summary>
/// Unit whose state lives in a single KamiCore value. Every member first checks InitLevel, which
/// the constructor sets to 1 as its final step.
/// </summary>
[Serializable]
public class Kami : DomainTypes.IUnit
{
    internal DomainTypes.IWorld world;
    internal DomainTypes.Team team;
    internal Microsoft.Xna.Framework.Graphics.Texture2D texture;
    /// <summary>
    /// Immutable state record; members never edit it in place but assign a freshly built KamiCore
    /// to this field.
    /// </summary>
    internal KamiCore core;
    /// <summary>
    /// Base phase of the pulse in Render. The head segment uses it directly, and the two tail
    /// segments add 1/3 and 2/3.
    /// </summary>
    internal double oscillator;
    internal Telnobex.Presentation.DomainTypes.Tail tail1;
    internal Telnobex.Presentation.DomainTypes.Tail tail2;
    /// <summary>
    /// Guard flag: while it is below 1, every Kami member calls FailInit and throws, so a member
    /// reached before the constructor finishes fails instead of reading unassigned fields.
    /// </summary>
    internal int InitLevel;

    /// <summary>
    /// A kami starts idle with full health (150) and 50 energy, enough for one cast.
    /// </summary>
    public Kami(DomainTypes.IWorld world, Vec pos, DomainTypes.Team team)
    {
        this.world = world;
        this.team = team;
        texture = world.ResourceManager.Texture("Kami");
        // Argument order is owner, body, health, energy, minerals, AI state, queue, the same order
        // Damage and Store use when they copy the core. The AI starts in KamiAI's idle state built
        // from KamiAI.config, and the queue starts empty.
        core = new KamiCore(this, new Telnobex.Behavior.DomainTypes.GroundBody(this, pos, null, 0.0, null, 100.0, 10.0, Vec.Zero), 150, 50.0, 0, KamiAI.idleImpl.Invoke(KamiAI.config), Component.Queue.empty);
        oscillator = 0.0;
        // The tails start 10 and 20 units along -x from the spawn point and point along +x. A unit
        // at rotation 0 faces +x, since Render offsets the head along the rotated +x axis, so the
        // tails begin trailing behind it.
        tail1 = new Telnobex.Presentation.DomainTypes.Tail(8.0, Telnobex.Geometry.DomainTypes.vec(-10.0, 0.0), Telnobex.Geometry.DomainTypes.vec(1.0, 0.0), pos + Telnobex.Geometry.DomainTypes.vec(-10.0, 0.0));
        tail2 = new Telnobex.Presentation.DomainTypes.Tail(4.0, Telnobex.Geometry.DomainTypes.vec(-20.0, 0.0), Telnobex.Geometry.DomainTypes.vec(1.0, 0.0), pos + Telnobex.Geometry.DomainTypes.vec(-20.0, 0.0));
        // Assigned last, so the guard in every member passes only once all fields above are set.
        InitLevel = 1;
    }
    
    public override Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag> Tags
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            // Returns Collidable and Offensive, built as a new F# set on each read.
            return new Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag>(Microsoft.FSharp.Collections.FSharpList<DomainTypes.Tag>.Cons(DomainTypes.Tag.Collidable, Microsoft.FSharp.Collections.FSharpList<DomainTypes.Tag>.Cons(DomainTypes.Tag.Offensive, Microsoft.FSharp.Collections.FSharpList<DomainTypes.Tag>.Empty)));
        }
    }
    
    public override bool Dead
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            // Damage subtracts without clamping, so health can go negative; any value at or below
            // zero counts as dead.
            return (core.HealthValue <= 0);
        }
    }
    
    public override Telnobex.Geometry.DomainTypes.Vec Pos
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            return core.BodyState.pos;
        }
        set
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            {
                Kami pat = this;
                KamiCore a = core;
                // Composes BodyLens with GroundBody.pos into one lens that reaches from a KamiCore
                // down to its body's position.
                var bodyPos = Aether.Compose.Lens.op_GreaterMinusGreater<Telnobex.Behavior.DomainTypes.GroundBody, Vec, KamiCore>(Aether.Compose.Lens.Lens, Telnobex.Behavior.GroundBody.pos).Invoke(KamiCoreModule.BodyLens);
                // Setting through the lens returns a new KamiCore in which only the body position
                // differs; the previous core object is left as it was.
                pat.core = Aether.Optic.Set.op_HatEquals<KamiCore, Vec>(Aether.Optic.Set.Set, bodyPos).Invoke(value).Invoke(a);
            }
        }
    }
    
    public override void Command(DomainTypes.IContext ctx, System.Tuple<AbilityScheduling, Ability, Vec> command)
    {
        if (InitLevel < 1)
            Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
        {
            Kami pat = this;
            KamiCore a = core;
            // KamiCoreModule.command maps the command and the current core to the next core, which
            // replaces the stored one.
            pat.core = KamiCoreModule.command(ctx, world).Invoke(command).Invoke(a);
        }
    }
    
    public override Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> Update(DomainTypes.IContext ctx)
    {
        if (InitLevel < 1)
            Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
        // The updated core is not written back to the field here. It travels only inside the
        // returned UpdateTails function, which the caller invokes later.
        KamiCore a = KamiCoreModule.update(ctx, world, core);
        return new App.Spawning.UnitWiring.UpdateTails(this, ctx, a);
    }
    
    public override double Radius
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            return core.BodyState.radius;
        }
    }
    
    public override DomainTypes.Team Team
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            return team;
        }
    }

    public override void Render(Renderer renderer, Settings settings, DomainTypes.Selection selection)
    {
        Kami a = this;
        if (InitLevel < 1)
            Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
        // Places the head half a radius ahead of the body centre along the facing direction. For
        // example, radius 10 at rotation 0 gives an offset of (5, 0).
        Vec headOffset = Telnobex.Geometry.Vec.rotate(a.Rotation, Telnobex.Geometry.DomainTypes.vec(this.Radius * 0.5, 0.0));
        // Three segments, head then tail1 then tail2, each holding a position, an angle and a
        // phase. The tails take their angle from their own direction vector rather than from the
        // unit's rotation.
        List segments = List.Cons(new Tuple<Vec, double, double>(core.BodyState.pos + headOffset, a.Rotation, oscillator), List.Cons(new Tuple<Vec, double, double>(tail1.tailPos, Telnobex.Geometry.Vec.atan(tail1.tailDir), oscillator + 1.0 / 3.0), List.Cons(new Tuple<Vec, double, double>(tail2.tailPos, Telnobex.Geometry.Vec.atan(tail2.tailDir), oscillator + 2.0 / 3.0), List.Empty)));
        Microsoft.Xna.Framework.Color color = Unit.color(selection, this);
        foreach (Tuple<Vec, double, double> segment in segments)
        {
            // Maps the sine of the phase into the range 0.5 to 1.0. At phase 0, sin is 0, so 0.5 *
            // 0.5 + 0.5 = 0.75.
            double scale = 0.5 * (0.5 * System.Math.Sin(segment.Item3 * global::Common.Tau) + 0.5) + 0.5;
            // Segment size is Radius * scale * 0.7, so radius 10 at scale 0.75 gives 5.25. The
            // extra 45 degrees (pi/4) turns the white square onto its corner.
            renderer.sprites.Add(new Sprite(Target.NewWorld(new ValueTuple<Vec, Vec>(segment.Item1, Telnobex.Geometry.Vec.xy(this.Radius * scale * 0.7))), segment.Item2 + 45.0 / 180.0 * global::Common.Pi, color, 0.5f, Image.WhiteSquare));
        }
        // Debug mode also draws the raw ground body over the segments.
        if (settings.debugMode)
            Telnobex.Behavior.GroundBody.render(renderer, core.BodyState);
        // Energy bar fill is EnergyValue / 200, so the starting 50 energy shows as 0.25. The bar
        // is two radii wide and offset by -1.2 radii on y from the position.
        Telnobex.Presentation.SolidBar.render(renderer, new Telnobex.Presentation.DomainTypes.SolidBar(core.EnergyValue / 200.0, this.Pos + new Vec(0.0, -a.Radius * 1.2), a.Radius * 2.0, Microsoft.Xna.Framework.Color.MediumPurple));
    }
    
    public override double Range
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            // Constant attack range; it does not depend on core state.
            return 200.0;
        }
    }
    
    public override double SpotRange
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            return 500.0;
        }
    }
    
    public override double VisionRange
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            return 500.0;
        }
    }
    
    public override void Damage(int amount)
    {
        if (InitLevel < 1)
            Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
        {
            Kami pat = this;
            KamiCore a = core;
            // Builds a new core that differs only in health. A negative amount raises health,
            // because the value is simply subtracted.
            pat.core = new KamiCore(a.OwnerUnit, a.BodyState, core.HealthValue - amount, a.EnergyValue, a.MineralsValue, a.AiMachine, a.QueueSlot);
        }
    }

    public override void OnDeath(DomainTypes.IContext ctx)
    {
        if (InitLevel < 1)
            Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
        // Module.death yields a sequence of particles for this position, radius and colour, and
        // each particle is handed to YieldParticle with the context.
        Microsoft.FSharp.Collections.SeqModule.Iterate<Any>(new App.Spawning.UnitWiring.YieldParticle(ctx), Module.death(world.ResourceManager, ctx.Random, this.Pos, this.Radius, Unit.color2(this)));
    }
    
    public Microsoft.FSharp.Core.FSharpOption<Telnobex.Geometry.DomainTypes.Vec> Dest
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            return core.BodyState.dest;
        }
    }
    
    public Double Rotation
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            return core.BodyState.rotation;
        }
    }
    
    public void Store(int mineralAmount)
    {
        if (InitLevel < 1)
            Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
        {
            Kami pat = this;
            KamiCore a = core;
            // Replaces the mineral count with mineralAmount rather than adding to it; every other
            // core field is copied across.
            pat.core = new KamiCore(a.OwnerUnit, a.BodyState, a.HealthValue, a.EnergyValue, mineralAmount, a.AiMachine, a.QueueSlot);
        }
    }
    
    public override Microsoft.FSharp.Core.FSharpOption<DomainTypes.AbilityGroup> AbilityGroup
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            return Microsoft.FSharp.Core.FSharpOption<DomainTypes.AbilityGroup>.Some(DomainTypes.AbilityGroup.KamiGroup);
        }
    }
    
    public override DomainTypes.UnitUIInfo UIInfo
    {
        get
        {
            if (InitLevel < 1)
                Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            // Health gauge maximum is 150 and energy gauge maximum is 200, matching the
            // constructor's starting health and the energy bar divisor in Render.
            return new DomainTypes.UnitUIInfo("Kami", Microsoft.FSharp.Core.FSharpOption<Gauge<int, int>>.Some(new Gauge<int, int>(core.HealthValue, 150)), Microsoft.FSharp.Core.FSharpOption<Gauge<double, double>>.Some(new Gauge<double, double>(core.EnergyValue, 200.0)), null, texture, 0.8, core.BodyState.rotation);
        }
    }
}

/// <summary>
/// Stationary enemy unit with no ranges, commands or ability group. Its state is plain mutable
/// fields rather than an immutable core.
/// </summary>
[Serializable]
public class Spawner : DomainTypes.IUnit
{
    internal DomainTypes.IWorld world;
    internal Microsoft.Xna.Framework.Graphics.Texture2D texture;
    internal double rotation;
        /// <summary>
        /// Starts at 500 and is compared against 400 and 200 in Damage.
        /// </summary>
        internal int health;
        internal Telnobex.Behavior.Cooldown cooldown;
        /// <summary>
        /// Set by Damage; while it is true, each Update spawns one extra enemy marine.
        /// </summary>
        internal bool wasHit;
        internal Vec Position;

    /// <summary>
    /// Starts with 500 health and a full 20 second spawn cooldown.
    /// </summary>
    public Spawner(DomainTypes.IWorld world, Vec pos)
    {
        this.world = world;
        texture = world.ResourceManager.Texture("Spawner");
        rotation = 0.0;
        health = 500;
        cooldown = new Telnobex.Behavior.Cooldown();
        // Both values of the cooldown core are 20.0, matching the full 20 second cooldown at
        // creation.
        cooldown.cooldown = new Telnobex.Behavior.CooldownCore(20.0, 20.0);
        wasHit = false;
        Position = pos;
    }
    
    public override double Range
    {
        get
        {
            return 0.0;
        }
    }
    
    public override double VisionRange
    {
        get
        {
            return 0.0;
        }
    }
    
    public override double SpotRange
    {
        get
        {
            return 0.0;
        }
    }
    
    public override bool Dead
    {
        get
        {
            return (health <= 0);
        }
    }
    
    public override Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag> Tags
    {
        get
        {
            return new Microsoft.FSharp.Collections.FSharpSet<DomainTypes.Tag>(Microsoft.FSharp.Collections.FSharpList<DomainTypes.Tag>.Cons(DomainTypes.Tag.Collidable, Microsoft.FSharp.Collections.FSharpList<DomainTypes.Tag>.Empty));
        }
    }
    
    public override Vec Pos
    {
        get
        {
            return Position;
        }
        set
        {
            Position = value;
        }
    }
    
    public override void Command(DomainTypes.IContext _context, System.Tuple<AbilityScheduling, Ability, Vec> _action)
    {
    }

    public override Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> Update(DomainTypes.IContext ctx)
    {
        // Trigger returns an option. When the cooldown fires, SpawnMarinesFunc runs with this
        // spawner and the context; otherwise nothing is spawned.
        Microsoft.FSharp.Core.OptionModule.Iterate<Microsoft.FSharp.Core.Unit>(new App.Spawning.SpawnerHelpers.SpawnMarinesFunc(this, ctx), this.cooldown.Trigger<Microsoft.FSharp.Core.Unit>(new App.Spawning.SpawnerHelpers.IdentityUnitFunc()));
        if (this.wasHit)
        {
            DomainTypes.IContext context = ctx;
            Vec a = this.Pos;
            // Rotates (-50, 0) by an angle of Random.Float() * 2 * pi, which places the marine 50
            // units from the spawner in a random direction.
            Vec a_1 = Telnobex.Geometry.Vec.rotate(ctx.Random.Float() * 2.0 * global::Common.Pi, Telnobex.Geometry.DomainTypes.vec(-50.0, 0.0));
            context.Yield(DomainTypes.Effect.NewSpawn(DomainTypes.Spawn.NewMarine(a + a_1, DomainTypes.Team.Enemy), Microsoft.FSharp.Collections.FSharpList<System.Tuple<AbilityScheduling, Ability, Vec>>.Empty));
        }
        // The cooldown step is deferred into the returned function rather than run during this
        // call.
        return new App.Spawning.SpawnerHelpers.UpdateCooldownFunc(this, ctx);
    }
    
    public override double Radius
    {
        get
        {
            return 64.0;
        }
    }

    public override void Render(Renderer renderer, Settings _settings, DomainTypes.Selection selection)
    {
        // Drawn at twice the 64 radius, so 128 units across, in the fixed enemy colour at layer
        // 0.49, just below Kami's 0.5.
        renderer.sprites.Add(new Sprite(Target.NewWorld(new ValueTuple<Telnobex.Geometry.DomainTypes.Vec, Telnobex.Geometry.DomainTypes.Vec>(this.Pos, Telnobex.Geometry.Vec.xy(this.Radius * 2.0))), rotation, Telnobex.Presentation.Color.enemy, 0.49f, Image.NewTexture(texture)));
    }
    
    public override DomainTypes.Team Team
    {
        get
        {
            return DomainTypes.Team.Enemy;
        }
    }

    public override void Damage(int amount)
    {
        int a = health;
        health = health - amount;
        // Each threshold compares old and new health, so it fires only on the hit that crosses it.
        // For example, 450 down to 350 zeroes the cooldown once, and 450 down to 150 crosses both
        // thresholds and zeroes it twice.
        if (health < 400 && a >= 400)
        {
            cooldown.Set(0.0);
        }
        if (health < 200 && a >= 200)
        {
            cooldown.Set(0.0);
        }
        // Set on every hit, including a hit of zero damage.
        wasHit = true;
    }
    
    public override void OnDeath(DomainTypes.IContext context)
    {
    }
    
    public override DomainTypes.UnitUIInfo UIInfo
    {
        get
        {
            return new DomainTypes.UnitUIInfo("Dummy", null, null, null, texture, 1.0, global::Common.Pi);
        }
    }
    
    public override Microsoft.FSharp.Core.FSharpOption<DomainTypes.AbilityGroup> AbilityGroup
    {
        get
        {
            return null;
        }
    }
}
}
