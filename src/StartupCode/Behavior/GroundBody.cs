/*
 * Holds the static values that Telnobex.Behavior.GroundBody hands out: the arrival distance behind
 * its targetDelta property and the position getter and setter pair behind its pos property.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Telnobex;
using static Telnobex.Geometry.DomainTypes;
using Telnobex.Extensions;
using Telnobex.Behavior;
using DU = Telnobex.DomainTypes;
using Telnobex.Environment;

namespace StartupCode.Behavior
{
    static class GroundBody
    {
        /// <summary>
        /// Evaluates to 10. GroundBody.targetDelta returns it, so a ground body within 10 units of
        /// its dest counts as arrived.
        /// </summary>
        internal static readonly double HalfExtent =
                        20.0 / 2.0;

        /// <summary>
        /// Item1 reads a body's pos. Item2 takes a Vec and then a body, and returns a copy whose
        /// pos is that Vec, with every other field carried over.
        /// </summary>
        internal static readonly Tuple<FSharpFunc<Telnobex.Behavior.DomainTypes.GroundBody, Vec>, FSharpFunc<Vec, FSharpFunc<Telnobex.Behavior.DomainTypes.GroundBody, Telnobex.Behavior.DomainTypes.GroundBody>>> PositionAccessors =
                        new Tuple<FSharpFunc<Telnobex.Behavior.DomainTypes.GroundBody, Vec>, FSharpFunc<Vec, FSharpFunc<Telnobex.Behavior.DomainTypes.GroundBody, Telnobex.Behavior.DomainTypes.GroundBody>>>(new Telnobex.Behavior.GroundBody.PositionSelector(), new Telnobex.Behavior.GroundBody.MoveToPosition());

        internal static int Revision;
    }
}
