/*
 * Contract for a UI node of type T: it renders, handles events and polls at a given origin,
 * advances by time, accepts new element descriptions, and is killed through a transition.
 */
using Microsoft.FSharp.Core;
using Telnobex.Presentation;

namespace Telnobex.UI.State
{
    public interface INode<T>
    {
        FSharpOption<DomainTypes.Pos> Pos { get; }

        void Render(Renderer renderer, Telnobex.Common.DomainTypes.VecI origin);

        FSharpOption<DomainTypes.UIResponse<T>> Handle(DomainTypes.Event evt, Telnobex.Common.DomainTypes.VecI origin);

        FSharpOption<DomainTypes.UIResponse<T>> Poll(Telnobex.Common.DomainTypes.VecI origin);

        void Update(double dt);

        void Set(DomainTypes.Element<T> element);

        bool Dead { get; }

        void Kill(DomainTypes.Transition transition);
    }
}
