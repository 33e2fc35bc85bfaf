/*
 * Holds the state of a kami unit: its owning unit, ground body, health, energy, minerals, AI state
 * machine and command queue. The constructor stores each value, nothing in this file writes the
 * fields afterwards, and the public properties only read them. Through IWithQueue and IEnergy,
 * generic code reaches the queue and energy as Proxy objects, each pairing a UnitWiring wrapper
 * around this instance with the current value. IEnergy also reports a fixed maximum energy of 200.
 */
namespace Telnobex.Unit
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using App.Spawning;
    using static Telnobex.Common.DomainTypes;
    using static Telnobex.Behavior.DomainTypes;
    using static Telnobex.Unit.Component.DomainTypes;
    using static Telnobex.DomainTypes;
    using static Telnobex.Geometry.DomainTypes;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using Presentation;
    using static Telnobex.Presentation.DomainTypes;
    using static global::Common;

    /// <summary>
    /// Kami.
    /// </summary>
    [Serializable]
    public sealed partial class KamiCore :
        IWithQueue<KamiCore>,
        IEnergy<KamiCore> {
        /// <summary>
        /// The debugger hides every backing field, so a debugger shows each value once, through its
        /// public property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IUnit OwnerUnit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GroundBody BodyState;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int HealthValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double EnergyValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int MineralsValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal StateMachine<Microsoft.FSharp.Core.Unit,UnitAi.IContext,KamiAI.Action> AiMachine;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Queue QueueSlot;

        /// <summary>
        /// Each argument is stored exactly as given, with no checks, so an energy above 200 or a
        /// health at or below zero is kept unchanged.
        /// </summary>
        public KamiCore(IUnit OwnerUnit, GroundBody BodyState, int HealthValue, double EnergyValue, int MineralsValue, StateMachine<Microsoft.FSharp.Core.Unit,UnitAi.IContext,KamiAI.Action> AiMachine, Queue QueueSlot)
        {
            this.OwnerUnit = OwnerUnit;
            this.BodyState = BodyState;
            this.HealthValue = HealthValue;
            this.EnergyValue = EnergyValue;
            this.MineralsValue = MineralsValue;
            this.AiMachine = AiMachine;
            this.QueueSlot = QueueSlot;
        }

        public IUnit This
        {
            get
            {
                return this.OwnerUnit;
            }
        }

        public GroundBody Body
        {
            get
            {
                return this.BodyState;
            }
        }

        public int Health
        {
            get
            {
                return this.HealthValue;
            }
        }

        public double Energy
        {
            get
            {
                return this.EnergyValue;
            }
        }

        public int Minerals
        {
            get
            {
                return this.MineralsValue;
            }
        }

        public StateMachine<Microsoft.FSharp.Core.Unit,UnitAi.IContext,KamiAI.Action> Ai
        {
            get
            {
                return this.AiMachine;
            }
        }

        public Queue Queue
        {
            get
            {
                return this.QueueSlot;
            }
        }

        /// <summary>
        /// Returns the debug string.
        /// </summary>
        /// <returns>The debug string.</returns>
        public override string ToString()
        {
            // Uses F# "%+A" structured formatting, so the debug string lists the field values and
            // not just the type name.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<KamiCore, string>>(new PrintfFormat<FSharpFunc<KamiCore, string>, Microsoft.FSharp.Core.Unit, string, string, KamiCore>("%+A")).Invoke(this);
        }

        Proxy<KamiCore, Queue> IWithQueue<KamiCore>.Queue
        {
            get
            {
                // A new Proxy is built on each read, from a UnitWiring.KamiCoreWithQueue wrapping
                // this instance and the queue value held at the moment of the call.
                return new Proxy<KamiCore, Queue>(new UnitWiring.KamiCoreWithQueue(this), this.QueueSlot);
            }
        }

        Proxy<KamiCore, double> IEnergy<KamiCore>.Energy
        {
            get
            {
                // Works like the queue proxy but pairs a UnitWiring.KamiCoreWithDouble wrapper
                // with the current energy.
                return new Proxy<KamiCore, double>(new UnitWiring.KamiCoreWithDouble(this), this.EnergyValue);
            }
        }

        double IEnergy<KamiCore>.MaxEnergy
        {
            get
            {
                // This maximum is a constant and is not compared with EnergyValue here, so the
                // stored energy can exceed it.
                return 200.0;
            }
        }
    }
}
