/*
 * Keeps a UI's element descriptions, the live nodes built from them, and nodes that are kept only
 * while they finish dying. Set diffs the old and new element lists, passes the diff to DiffApplier
 * in reverse order, and then pushes each new element to the node at the same position. Handle
 * turns one input event into at most one response, and a pending aimed ability takes left or right
 * presses. HandleAll polls nodes and handles events lazily. Update and Render walk both the live
 * and the dying nodes, and makeNode builds the node for one element.
 */
using System;
using System.Collections.Generic;
using App.Spawning;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Input;
using Ability = Telnobex.Common.DomainTypes.Ability;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using VecI = Telnobex.Common.DomainTypes.VecI;
using IResourceManager = Telnobex.Presentation.DomainTypes.IResourceManager;
using Renderer = Telnobex.Presentation.Renderer;

namespace Telnobex.UI
{
    [Serializable]
    public partial class Root<T>
    {
        internal IResourceManager ResourceManager;
        /// <summary>
        /// Paired with nodes by position when Set zips them together.
        /// </summary>
        internal FSharpList<DomainTypes.Element<T>> elements = FSharpList<DomainTypes.Element<T>>.Empty;
        /// <summary>
        /// Nodes here are still updated and rendered until IsNodeAlive filters them out in Update.
        /// </summary>
        internal FSharpList<State.INode<T>> dying = FSharpList<State.INode<T>>.Empty;
        /// <summary>
        /// Some means an ability is waiting for a target click. It also switches the cursor in
        /// Render.
        /// </summary>
        internal FSharpOption<Ability> PendingAbility;
        internal List<State.INode<T>> nodes = new List<State.INode<T>>();

        public Root(IResourceManager resourceManager)
        {
            ResourceManager = resourceManager;
        }

        public FSharpOption<Ability> Aiming
        {
            get { return PendingAbility; }
            set { PendingAbility = value; }
        }

        public void Set(DomainTypes.Transition transition, FSharpList<DomainTypes.Element<T>> newElements)
        {
            // When the lists are structurally equivalent, no diff runs, and only the NodeSetter
            // pass below reaches the nodes.
            if (!Element.structurallyEquivalent<T>(elements, newElements))
            {
                var diff = Telnobex.Extensions.List.diff<DomainTypes.Element<T>, DomainTypes.Element<T>>(
                    elements, newElements, new ElementHandlers.ElementSimilarity<T>());

                // The number of additions in the diff is placed in a ref cell that the DiffApplier
                // shares, so it can change the count as it works.
                var addedCount = new FSharpRef<int>(
                    SeqModule.Length(SeqModule.Filter(new ElementHandlers.IsAddedChange<T>(), diff)));

                SeqModule.Iterate(new ElementHandlers.DiffApplier<T>(this, transition, addedCount), SeqModule.Reverse(diff));
            }

            elements = newElements;

            // Seq.zip stops at the shorter sequence, so elements without a node at their position
            // receive nothing.
            SeqModule.Iterate(new ElementHandlers.NodeSetter<T>(), SeqModule.Zip(newElements, nodes));
        }

        public FSharpOption<DomainTypes.UIResponse<T>> Handle(DomainTypes.Event @event, VecI resolution)
        {
            var eventResponse = new ElementHandlers.UiEventToResponse<T>(@event);
            var nodeResponse = new ElementHandlers.NodeTryPick<T>(this, @event, resolution);

            // Stays None unless a pending ability meets a button-down event. Any other event
            // leaves PendingAbility as it is.
            FSharpOption<DomainTypes.UIResponse<T>> aim = null;
            FSharpOption<Ability> pending = PendingAbility;

            if (pending != null && @event is DomainTypes.Event.ButtonDown down)
            {
                if (down.Item1.IsLeft)
                {
                    // Aiming is cleared before the response is built, so the ability is used on
                    // this press only.
                    PendingAbility = null;

                    // The press's second field chooses the scheduling, and its third field is
                    // carried into the Scheduled use alongside the ability.
                    AbilityScheduling scheduling = State.Helper.schedule(down.Item2);

                    aim = FSharpOption<DomainTypes.UIResponse<T>>.Some(
                        DomainTypes.UIResponse<T>.NewUseAbility(
                            Tuple.Create(DomainTypes.AbilityUse.NewScheduled(scheduling, down.Item3), pending.Value)));
                }
                else if (down.Item1.IsRight)
                {
                    // A right press cancels aiming. Noop still counts as a response, so the press
                    // is reported as handled.
                    PendingAbility = null;
                    aim = FSharpOption<DomainTypes.UIResponse<T>>.Some(DomainTypes.UIResponse<T>.Noop);
                }
            }

            // The inner call returns aim when it is Some and otherwise invokes the node thunk; the
            // outer call invokes the event thunk only if both give None. Node and event handlers
            // therefore run only when nothing earlier has answered.
            return OptionModule.OrElseWith<DomainTypes.UIResponse<T>>(
                eventResponse,
                OptionModule.OrElseWith<DomainTypes.UIResponse<T>>(nodeResponse, aim));
        }

        public IEnumerable<DomainTypes.UIResponse<T>> HandleAll(FSharpList<DomainTypes.Event> events, VecI resolution)
        {
            // Seq.choose is lazy, so RootEventHandler runs for each event only when the result is
            // enumerated.
            IEnumerable<DomainTypes.UIResponse<T>> fromEvents =
                SeqModule.Choose<DomainTypes.Event, DomainTypes.UIResponse<T>>(
                    new ElementHandlers.RootEventHandler<T>(this, resolution), events);

            List<State.INode<T>> current = nodes;

            // Responses from polling nodes come before the responses to events in the combined
            // sequence.
            return SeqModule.Append(
                SeqModule.Choose<State.INode<T>, DomainTypes.UIResponse<T>>(
                    new ElementHandlers.NodePoller<T>(resolution), current),
                fromEvents);
        }

        public void Render(Renderer renderer, VecI resolution)
        {
            SeqModule.Iterate<State.INode<T>>(new ElementHandlers.NodeRenderer<T>(renderer, resolution), nodes);

            // Shows the SizeAll cursor while an ability is being aimed.
            MouseCursor cursor = PendingAbility == null ? MouseCursor.Arrow : MouseCursor.SizeAll;

            Mouse.SetCursor(cursor);

            // Dying nodes are handed to the renderer after the live nodes.
            SeqModule.Iterate<State.INode<T>>(new ElementHandlers.NodeRenderAction<T>(renderer, resolution), dying);
        }

        public void Update(double dt)
        {
            SeqModule.Iterate<State.INode<T>>(new ElementHandlers.NodeUpdater<T>(dt), nodes);

            SeqModule.Iterate<State.INode<T>>(new ElementHandlers.NodeUpdateAction<T>(dt), dying);
            // The filter runs after this update, so a node that stops being alive during it is
            // dropped in the same call.
            dying = ListModule.Filter<State.INode<T>>(new ElementHandlers.IsNodeAlive<T>(), dying);
        }

        /// <summary>
        /// Only Button receives the index and the transition. Elements that match no case fall
        /// through to the flag checks, and anything left over becomes a MoveController.
        /// </summary>
        internal State.INode<T> makeNode(DomainTypes.Element<T> element, int index, DomainTypes.Transition transition)
        {
            switch (element)
            {
                case DomainTypes.Element<T>.Button info:
                    return new State.Button<T>(ResourceManager, index, info.Item, transition);
                case DomainTypes.Element<T>.CommandButton info:
                    return new State.CommandButton<T>(ResourceManager, info.Item);
                case DomainTypes.Element<T>.Image info:
                    return new State.Image<T>(info.Item);
                case DomainTypes.Element<T>.Text info:
                    return new State.Text<T>(ResourceManager, info.Item);
                case DomainTypes.Element<T>.Minimap info:
                    return new State.Minimap<T>(ResourceManager, info.Item);
                case DomainTypes.Element<T>.Notification info:
                    return new State.Notification<T>(ResourceManager, info.Item);
                case DomainTypes.Element<T>.Objective info:
                    return new State.Objective<T>(ResourceManager, info.Item);
                case DomainTypes.Element<T>.KeyHook info:
                    return new State.KeyHook<T>(info.Item);
            }

            if (element.IsCameraController)
            {
                return new State.CameraController<T>();
            }

            if (element.IsSelectionController)
            {
                return new State.SelectionController<T>();
            }

            return new State.MoveController<T>();
        }
    }
}
