using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using VecI = Telnobex.Common.DomainTypes.VecI;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.UI
{
    /// <summary>
    /// Elements are laid out on an 800 by 600 design space, scaled to the screen height and
    /// centred across its width.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Element
    {
        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static VecI toDisplayPosF(VecI res, Vec pos)
        {
            double scale = res.y / 600.0;
            return new VecI((int)(pos.x * scale + (res.x - 800.0 * scale) / 2.0), (int)(pos.y * scale));
        }

        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static VecI toDisplaySizeF(VecI res, Vec size)
        {
            double scale = res.y / 600.0;
            return new VecI((int)(size.x * scale), (int)(size.y * scale));
        }

        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static VecI toDisplayPos(VecI res, VecI pos) => toDisplayPosF(res, Geometry.DomainTypes.toFloat(pos));

        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static VecI toDisplaySize(VecI res, VecI size) => toDisplaySizeF(res, Geometry.DomainTypes.toFloat(size));

        /// <summary>
        /// The element's top-left corner and size in screen pixels.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static Tuple<VecI, VecI> screenPos(VecI res, DomainTypes.Pos pos) =>
            new Tuple<VecI, VecI>(toDisplayPos(res, pos.position), toDisplaySize(res, pos.size));

        /// <summary>
        /// Some point inside the element, in design units from its top-left corner, when the screen
        /// point falls on the element; None otherwise.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
        public static FSharpOption<VecI> posToScreen(VecI res, DomainTypes.Pos pos, VecI point)
        {
            double scale = res.y / 600.0;
            double x = (point.x - (res.x - 800.0 * scale) / 2.0) / scale - pos.position.x;
            double y = point.y / scale - pos.position.y;
            if (x >= 0.0 && y >= 0.0 && x < pos.size.x && y < pos.size.y)
                return FSharpOption<VecI>.Some(new VecI((int)x, (int)y));
            return null;
        }

        /// <summary>
        /// Whether a live node made for one element can take the other: the same case, and for
        /// buttons the same label and for notifications the same notification, so those slide
        /// or animate instead of changing in place.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static bool areSimilar<T, U>(DomainTypes.Element<T> a, DomainTypes.Element<U> b)
        {
            if (a.Tag != b.Tag)
                return false;
            switch (a)
            {
                case DomainTypes.Element<T>.Button button:
                    return string.Equals(button.item.label, ((DomainTypes.Element<U>.Button)b).item.label);
                case DomainTypes.Element<T>.Notification notification:
                    return notification.item.Payload.Equals(((DomainTypes.Element<U>.Notification)b).item.Payload);
                default:
                    return true;
            }
        }

        [CompilationArgumentCounts(new int[] { 1, 1 })]
        public static bool structurallyEquivalent<T>(FSharpList<DomainTypes.Element<T>> a, FSharpList<DomainTypes.Element<T>> b) =>
            a.Length == b.Length && SeqModule.ForAll2(FuncConvert.FromFunc<DomainTypes.Element<T>, DomainTypes.Element<T>, bool>(areSimilar<T, T>), a, b);
    }
}
