/*
 * Holds static values for flying bodies, built once when the class is first touched: a half-width
 * of 20 and a single getter and setter pair that every caller shares for reading and replacing a
 * body's position.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Telnobex;
using static Telnobex.Common.DomainTypes;
using Telnobex.Extensions;
using static Telnobex.Geometry.DomainTypes;
using Telnobex.Behavior;
using static Telnobex.Behavior.DomainTypes;
using static Telnobex.DomainTypes;
using Telnobex.Environment;

namespace StartupCode.Behavior
{
    static class FlyingBody
    {
        /// <summary>
        /// Arrival radius for flying units: 20 / 2 = 10.
        /// </summary>
        internal static readonly double HalfExtent =
                        20.0 / 2.0;

        /// <summary>
        /// Shared, stateless getter and setter pair handed out by FlyingBody.pos.
        /// </summary>
        internal static readonly Tuple<FSharpFunc<Telnobex.Behavior.DomainTypes.FlyingBody, Vec>, FSharpFunc<Vec, FSharpFunc<Telnobex.Behavior.DomainTypes.FlyingBody, Telnobex.Behavior.DomainTypes.FlyingBody>>> PositionAccessors =
                        new Tuple<FSharpFunc<Telnobex.Behavior.DomainTypes.FlyingBody, Vec>, FSharpFunc<Vec, FSharpFunc<Telnobex.Behavior.DomainTypes.FlyingBody, Telnobex.Behavior.DomainTypes.FlyingBody>>>(new Telnobex.Behavior.FlyingBody.FlyingPositionSelector(), new Telnobex.Behavior.FlyingBody.FlyingPositionSetter());

        /// <summary>
        /// Mutable and not assigned anywhere in this class, so it reads zero until other code
        /// writes it.
        /// </summary>
        internal static int Revision;
    }
}
