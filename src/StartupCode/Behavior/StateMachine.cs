/*
 * Keeps one shared state-machine Builder in a static readonly field. It is created when the type
 * is first initialised, and every reader gets that same instance.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Telnobex;
using static Telnobex.Geometry.DomainTypes;
using Telnobex.Extensions;
using Telnobex.Behavior;
using DU = Telnobex.DomainTypes;

namespace StartupCode.Behavior
{
    static class StateMachine
    {
        internal static readonly Telnobex.Behavior.StateMachine.Detail.Builder Builder =
            new Telnobex.Behavior.StateMachine.Detail.Builder();
        
        internal static int Version;
    }
}
