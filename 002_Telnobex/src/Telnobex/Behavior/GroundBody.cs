using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Telnobex;
using Telnobex.Geometry.DomainTypes;
using Telnobex.Extensions;
using Telnobex.Behavior;
using DU = Telnobex.DomainTypes;
using Telnobex.Common.DomainTypes;
using Telnobex.Environment;
using Telnobex.Presentation;
using PDU = Telnobex.Presentation.DomainTypes;

namespace Telnobex.Behavior
{
    /// <summary>
    /// Ground bodies share the flying bodies' arrival distance and position accessor shape, so
    /// generic movement code can treat both alike.
    /// </summary>
    public static class GroundBody
    {
        /// <summary>
        /// Distance within which a ground unit counts as arrived; half of 20, so 10 world units.
        /// </summary>
        public static double targetDelta
        {
            get
            {
                return h.ac.Behavior.GroundBody.HalfExtent;
            }
        }

        /// <summary>
        /// Draws nothing when the body has no destination, because the renderer only runs for Some
        /// dest.
        /// </summary>
        public static void render(Telnobex.Presentation.Renderer renderer, DomainTypes.GroundBody body)
        {
            FSharpFunc<Vec, Unit> f1 = new PathRenderer(renderer, body);
            OptionModule.Iterate<Vec>(f1, body.dest);
        }

        /// <summary>
        /// Getter and immutable setter pair for a body's position; the setter returns a new body
        /// and leaves the given one unchanged.
        /// </summary>
        public static Tuple<FSharpFunc<DomainTypes.GroundBody, Vec>, FSharpFunc<Vec, FSharpFunc<DomainTypes.GroundBody, DomainTypes.GroundBody>>> pos
        {
            get
            {
                return h.ac.Behavior.GroundBody.PositionAccessors;
            }
        }

        [Serializable()]
        internal sealed class OriginMatch : FSharpFunc<Vec, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Vec origin;

            [DebuggerNonUserCode()]
            internal OriginMatch(Vec origin)
            {
                this.origin = origin;
            }
        }

        [Serializable()]
        internal sealed class NegatedPredicate : FSharpFunc<Vec, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Vec, bool> func1;

            [DebuggerNonUserCode()]
            internal NegatedPredicate(FSharpFunc<Vec, bool> func1)
            {
                this.func1 = func1;
            }
        }

        [Serializable()]
        internal sealed class OriginCheck : FSharpFunc<Vec, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Vec origin;

            [DebuggerNonUserCode()]
            internal OriginCheck(Vec origin)
            {
                this.origin = origin;
            }
        }

        [Serializable()]
        internal sealed class InvertedPredicate : FSharpFunc<Vec, bool>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Vec, bool> func1;

            [DebuggerNonUserCode()]
            internal InvertedPredicate(FSharpFunc<Vec, bool> func1)
            {
                this.func1 = func1;
            }
        }

        /// <summary>
        /// Adds one wireframe path per rendered frame for a body with a destination.
        /// </summary>
        [Serializable()]
        internal sealed class PathRenderer : FSharpFunc<Vec, Unit>
        {
            public Renderer renderer;

            public DomainTypes.GroundBody body;

            [DebuggerNonUserCode()]
            internal PathRenderer(Renderer renderer, DomainTypes.GroundBody body)
            {
                this.renderer = renderer;
                this.body = body;
            }

            public override Unit Invoke(Vec dest)
            {
                // Draws the planned path if there is one, otherwise a straight two-point line from
                // the current position to the destination.
                renderer.paths.Add(new PDU.Path(
                        Color.wireframe,
                        OptionModule.DefaultValue(
                        FSharpList<Vec>.Cons(body.pos,
                        FSharpList<Vec>.Cons(dest,
                        FSharpList<Vec>.Empty)),
                        body.path),
                        1f));

                return null;
            }
        }

        [Serializable()]
        internal sealed class PositionSelector : FSharpFunc<DomainTypes.GroundBody, Vec>
        {
            [DebuggerNonUserCode()]
            internal PositionSelector()
            {
            }

            public override Vec Invoke(DomainTypes.GroundBody x)
            {
                return x.pos;
            }
        }

        [Serializable()]
        internal sealed class MoveToPosition : OptimizedClosures.FSharpFunc<Vec, DomainTypes.GroundBody, DomainTypes.GroundBody>
        {
            [DebuggerNonUserCode()]
            internal MoveToPosition()
            {
            }

            /// <summary>
            /// Copies every field except pos, so the field order here must match the GroundBody
            /// constructor.
            /// </summary>
            public override DomainTypes.GroundBody Invoke(Vec f, DomainTypes.GroundBody x)
            {
                return new DomainTypes.GroundBody(
                    x.thisUnit,
                    f,
                    x.dest,
                  x.rotation,
                  x.path,
                  x.speed,
                  x.radius,
                    x.desinkVelocity);
            }
        }
    }
}
