/*
 * Holds one shared copy of the tank unit's AI settings, state machines and accessor pairs for its
 * Core state. All of them are built once in the static constructor and then only read. Each
 * accessor pair is a getter function plus a curried setter that takes a new value and a Core and
 * returns a Core. posLens chains two pairs so a Core's position is reached through its Mode.
 */
namespace StartupCode.Unit
{
    using System;

    using static Telnobex.Common.DomainTypes;
    using static Telnobex.DomainTypes;
    using static Telnobex.Geometry.DomainTypes;
    using static Telnobex.Unit.UnitAi;
    using static Telnobex.Unit.Component.DomainTypes;
    using static Aether;
    using IContext = Telnobex.Unit.UnitAi.IContext;
    using static Telnobex.Behavior.DomainTypes;

    /// <summary>
    /// Other code reads these fields as shared values rather than rebuilding the functions on each
    /// call.
    /// </summary>
    static class Tank
    {
        /// <summary>
        /// Set to a freshly constructed Config, which stays separate from the value in config.
        /// </summary>
        internal static readonly Telnobex.Unit.Tank.AI.Config defaultConfig;
        /// <summary>
        /// Attack-move behaviour for a tank. Its three type arguments are Unit, IContext and the
        /// tank Action type.
        /// </summary>
        internal static readonly StateMachine<Microsoft.FSharp.Core.Unit, IContext, Telnobex.Unit.Tank.DomainTypes.Action> attackMove;
        /// <summary>
        /// seekPassively turns an attack-move config into a state machine, and config holds the
        /// value of Telnobex.Unit.Tank.AI.config.
        /// </summary>
        internal static readonly Microsoft.FSharp.Core.FSharpFunc<IAttackMoveConfig<Telnobex.Unit.Tank.DomainTypes.Action>, StateMachine<Microsoft.FSharp.Core.Unit, IContext, Telnobex.Unit.Tank.DomainTypes.Action>> seekPassively; internal static readonly Telnobex.Unit.Tank.AI.Config config;
        /// <summary>
        /// Getter reads a Core's list of buffs, each paired with a double. Setter takes a
        /// replacement list and then a Core, and yields the updated Core.
        /// </summary>
        internal static readonly Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Microsoft.FSharp.Collections.FSharpList<System.Tuple<Buff, double>>>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<System.Tuple<Buff, double>>, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Core>>> buffsLens;
        /// <summary>
        /// These pairs reach a Mode's position, a Core's Mode and a Core's Queue. Each setter takes
        /// the new value first and the Core or Mode second.
        /// </summary>
        internal static readonly Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Mode, Vec>, Microsoft.FSharp.Core.FSharpFunc<Vec, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Mode, Telnobex.Unit.Tank.DomainTypes.Mode>>> modePosLens; internal static readonly Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Mode>, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Mode, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Core>>> modeLens; internal static readonly Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Queue>, Microsoft.FSharp.Core.FSharpFunc<Queue, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Core>>> queueLens;
        /// <summary>
        /// Given a scheduling, an ability and a target vector, this returns a function that maps
        /// one Core to another.
        /// </summary>
        internal static readonly Microsoft.FSharp.Core.FSharpFunc<Tuple<AbilityScheduling, Ability, Vec>, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Core>> performAbility;
        /// <summary>
        /// Getter and setter for the Core's position vector.
        /// </summary>
        internal static readonly Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Vec>, Microsoft.FSharp.Core.FSharpFunc<Vec, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Core>>> posLens; internal static int initCounter;

        /// <summary>
        /// Runs once, before the first access to any of these fields, so readers always see them
        /// assigned.
        /// </summary>
        static Tank()
        {
            defaultConfig = new Telnobex.Unit.Tank.AI.Config();
            // The generic call fixes Action and IContext so the result fits the seekPassively
            // field's type.
            seekPassively = Telnobex.Unit.UnitAi.seekPassively<Telnobex.Unit.Tank.DomainTypes.Action, IContext>();
            config = Telnobex.Unit.Tank.AI.config;
            // The factory is invoked with FallbackConfig, not with defaultConfig or config.
            attackMove = Telnobex.Unit.Tank.AI.AttackMoveFactory.Invoke(Telnobex.Unit.Tank.AI.FallbackConfig);
            // Each lens is built by pairing a getter object with a matching setter object.
            buffsLens = new Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Microsoft.FSharp.Collections.FSharpList<Tuple<Buff, double>>>, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpList<Tuple<Buff, double>>, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Core>>>(new Telnobex.Unit.Tank.BuffsSelector(), new Telnobex.Unit.Tank.CoreBuffsSetter());
            modePosLens = new Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Mode, Vec>, Microsoft.FSharp.Core.FSharpFunc<Vec, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Mode, Telnobex.Unit.Tank.DomainTypes.Mode>>>(new Telnobex.Unit.Tank.Mode.ModePosGetter(), new Telnobex.Unit.Tank.Mode.ModePosSetter());
            modeLens = new Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Mode>, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Mode, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Core>>>(new Telnobex.Unit.Tank.Core.CoreModeGetter(), new Telnobex.Unit.Tank.Core.CoreModeSetter());
            queueLens = new Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Queue>, Microsoft.FSharp.Core.FSharpFunc<Queue, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Tank.DomainTypes.Core, Telnobex.Unit.Tank.DomainTypes.Core>>>(new Telnobex.Unit.Tank.Core.CoreQueueGetter(), new Telnobex.Unit.Tank.Core.CoreQueueSetter());
            // CommandFunc joins the NeverImmediate and PerformAbility objects into one curried
            // command function.
            var neverImmediate = new Telnobex.Unit.Tank.Core.NeverImmediate(); var perform = new Telnobex.Unit.Tank.Core.PerformAbility(); performAbility = new Telnobex.Unit.Tank.Core.CommandFunc(neverImmediate, perform);
            // The Aether lens composition chains the Core-to-Mode lens with the Mode-to-position
            // lens. The result reads or writes a Core's position by way of its Mode.
            posLens = Aether.Compose.Lens.op_GreaterMinusGreater<Telnobex.Unit.Tank.DomainTypes.Mode, Vec, Telnobex.Unit.Tank.DomainTypes.Core>(Aether.Compose.Lens.Lens, Telnobex.Unit.Tank.Mode.ModePosLens).Invoke(Telnobex.Unit.Tank.Core.ModeLens);
        }
    }
}
