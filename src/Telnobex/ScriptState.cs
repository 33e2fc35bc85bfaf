/*
 * Carries one step's elapsed time and a list of commands, each an ability scheduling, an ability
 * and a Vec, and exposes the time as Dt through IWithDt.
 */
using System;
using Microsoft.FSharp.Collections;

namespace Telnobex
{
    [Serializable]
    public class ScriptState : Behavior.DomainTypes.IWithDt
    {
        internal double DeltaTime;
        internal FSharpList<Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Geometry.DomainTypes.Vec>> commands;

        public ScriptState(double dt, FSharpList<Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Geometry.DomainTypes.Vec>> commands)
        {
            DeltaTime = dt;
            this.commands = commands;
        }

        double Behavior.DomainTypes.IWithDt.Dt => DeltaTime;
    }
}
