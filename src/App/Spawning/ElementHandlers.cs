/*
 * Function objects for F# list, sequence and option functions over a generic UI root. Each one
 * holds what it needs in public fields set by its constructor. They cover several jobs: comparing
 * elements, picking Added changes, applying diff changes to the root's nodes, and setting elements
 * on paired nodes. They also turn an event into an optional response and poll, render, update or
 * liveness-check single nodes. DiffApplier mutates the root's node and dying lists and a shared
 * counter, so one diff's changes must pass through it one at a time, in order.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using System.Collections.Generic;

namespace App.Spawning {
  static class ElementHandlers {
    /// <summary>
    /// Two-argument function built on OptimizedClosures so both elements can be passed in one call;
    /// the result comes from Element.areSimilar, with the same type parameter on both sides.
    /// </summary>
    [Serializable]
    internal sealed class ElementSimilarity<T> : OptimizedClosures.FSharpFunc<Telnobex.UI.DomainTypes.Element<T>, Telnobex.UI.DomainTypes.Element<T>, bool> {
      internal ElementSimilarity() {}
      public override bool Invoke(Telnobex.UI.DomainTypes.Element<T> left, Telnobex.UI.DomainTypes.Element<T> right) {
        return Telnobex.UI.Element.areSimilar<T, T>(left, right);
      }
    }

    /// <summary>
    /// Predicate that is true only for the Added case of a diff result.
    /// </summary>
    [Serializable]
    internal sealed class IsAddedChange<T> : FSharpFunc<Telnobex.Extensions.DomainTypes.DiffResult<Telnobex.UI.DomainTypes.Element<T>>, bool> {
      internal IsAddedChange() {}
      public override bool Invoke(Telnobex.Extensions.DomainTypes.DiffResult<Telnobex.UI.DomainTypes.Element<T>> change) {
        return change is Telnobex.Extensions.DomainTypes.DiffResult<Telnobex.UI.DomainTypes.Element<T>>.Added;
      }
    }

    /// <summary>
    /// Root, transition and the elIndex cell are shared by every call through one instance, so each
    /// change sees the effects of the ones applied before it.
    /// </summary>
    [Serializable]
    internal sealed class DiffApplier<T> : FSharpFunc<Telnobex.Extensions.DomainTypes.DiffResult<Telnobex.UI.DomainTypes.Element<T>>, Unit> {
      public Telnobex.UI.Root<T> Root;
      public Telnobex.UI.DomainTypes.Transition transition;
      public FSharpRef<int> elIndex;
      internal DiffApplier(Telnobex.UI.Root<T> root, Telnobex.UI.DomainTypes.Transition transition, FSharpRef<int> elIndex) {
        this.Root = root;
        this.transition = transition;
        this.elIndex = elIndex;
      }
      public override Unit Invoke(Telnobex.Extensions.DomainTypes.DiffResult<Telnobex.UI.DomainTypes.Element<T>> change) {
        // A Removed change carries only a position in Root.nodes; every change that is not Removed
        // is handled as Added by the cast below.
        if (change is Telnobex.Extensions.DomainTypes.DiffResult<Telnobex.UI.DomainTypes.Element<T>>.Removed) {
          var removed = (Telnobex.Extensions.DomainTypes.DiffResult<Telnobex.UI.DomainTypes.Element<T>>.Removed) change;
          var index = removed.item;
          // The node is killed with the transition and pushed onto the front of Root.dying before
          // it leaves nodes, so the root still holds it. RemoveAt shifts later nodes down by one,
          // so later indices are read against the list as left by earlier changes.
          Root.nodes[index].Kill(transition);
          Root.dying = FSharpList<Telnobex.UI.State.INode<T>>.Cons(Root.nodes[index], Root.dying);
          Root.nodes.RemoveAt(index);
          return null;
        }
        else {
          var added = (Telnobex.Extensions.DomainTypes.DiffResult<Telnobex.UI.DomainTypes.Element<T>>.Added) change;
          var index = added.item1;
          var element = added.item2;
          // Insert places the new node at item1 and pushes the nodes there up by one. The node is
          // built with the counter's current value, then the counter drops by one: starting at 5,
          // two Added changes build nodes with 5 and 4 and leave 3 in the cell.
          Root.nodes.Insert(index, Root.makeNode(element, elIndex.contents, transition));
          elIndex.contents = (elIndex.contents - 1);
          return null;
        }
      }
    }

    /// <summary>
    /// Takes an (element, node) pair and pushes the element into the existing node with Set.
    /// </summary>
    [Serializable]
    internal sealed class NodeSetter<T> : FSharpFunc<Tuple<Telnobex.UI.DomainTypes.Element<T>, Telnobex.UI.State.INode<T>>, Unit> {
      internal NodeSetter() {}
      public override Unit Invoke(Tuple<Telnobex.UI.DomainTypes.Element<T>, Telnobex.UI.State.INode<T>> pair) {
        var element = pair.Item1;
        var node = pair.Item2;
        node.Set(element);
        return null;
      }
    }

    /// <summary>
    /// Wraps a group event as a ControlGroup response.
    /// </summary>
    [Serializable]
    internal sealed class GroupEventToResponse<T> : FSharpFunc<Telnobex.Common.DomainTypes.GroupEvent, Telnobex.UI.DomainTypes.UIResponse<T>> {
      internal GroupEventToResponse() {}
      public override Telnobex.UI.DomainTypes.UIResponse<T> Invoke(Telnobex.Common.DomainTypes.GroupEvent groupEvent) {
        return Telnobex.UI.DomainTypes.UIResponse<T>.NewControlGroup(groupEvent);
      }
    }

    /// <summary>
    /// Deferred on unit: when invoked, it converts the stored event with uiToGroupEvent and maps
    /// the result, giving None when no group event results.
    /// </summary>
    [Serializable]
    internal sealed class UiEventToResponse<T> : FSharpFunc<Unit, FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>>> {
      public Telnobex.UI.DomainTypes.Event @event;
      internal UiEventToResponse(Telnobex.UI.DomainTypes.Event @event) {
        this.@event = @event;
      }
      public override FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>> Invoke(Unit unit) {
        return OptionModule.Map<Telnobex.Common.DomainTypes.GroupEvent, Telnobex.UI.DomainTypes.UIResponse<T>>(new GroupEventToResponse<T>(), Telnobex.UI.Internal.uiToGroupEvent(@event));
      }
    }

    /// <summary>
    /// Asks one node to handle the stored event at the stored resolution and returns its option as
    /// is.
    /// </summary>
    [Serializable]
    internal sealed class NodeEventHandler<T> : FSharpFunc<Telnobex.UI.State.INode<T>, FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>>> {
      public Telnobex.UI.DomainTypes.Event @event;
      public Telnobex.Common.DomainTypes.VecI resolution;
      internal NodeEventHandler(Telnobex.UI.DomainTypes.Event @event, Telnobex.Common.DomainTypes.VecI resolution) {
        this.@event = @event;
        this.resolution = resolution;
      }
      public override FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>> Invoke(Telnobex.UI.State.INode<T> node) {
        return node.Handle(@event, resolution);
      }
    }

    /// <summary>
    /// Deferred on unit: offers the event to the nodes of _this in list order and returns the first
    /// Some response. Later nodes are not asked, and an empty list or no taker gives None.
    /// </summary>
    [Serializable]
    internal sealed class NodeTryPick<T> : FSharpFunc<Unit, FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>>> {
      public Telnobex.UI.Root<T> _this;
      public Telnobex.UI.DomainTypes.Event @event;
      public Telnobex.Common.DomainTypes.VecI resolution;
      internal NodeTryPick(Telnobex.UI.Root<T> _this, Telnobex.UI.DomainTypes.Event @event, Telnobex.Common.DomainTypes.VecI resolution) {
        this._this = _this;
        this.@event = @event;
        this.resolution = resolution;
      }
      public override FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>> Invoke(Unit unit) {
        System.Collections.Generic.List<Telnobex.UI.State.INode<T>> list = _this.nodes;
        return SeqModule.TryPick<Telnobex.UI.State.INode<T>, Telnobex.UI.DomainTypes.UIResponse<T>>(new NodeEventHandler<T>(@event, resolution), list);
      }
    }

    /// <summary>
    /// Forwards each event to the root's own Handle, with the resolution fixed at construction.
    /// </summary>
    [Serializable]
    internal sealed class RootEventHandler<T> : FSharpFunc<Telnobex.UI.DomainTypes.Event, FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>>> {
      public Telnobex.UI.Root<T> _this;
      public Telnobex.Common.DomainTypes.VecI resolution;
      internal RootEventHandler(Telnobex.UI.Root<T> _this, Telnobex.Common.DomainTypes.VecI resolution) {
        this._this = _this;
        this.resolution = resolution;
      }
      public override FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>> Invoke(Telnobex.UI.DomainTypes.Event @event) {
        return _this.Handle(@event, resolution);
      }
    }

    /// <summary>
    /// Polls one node at the stored resolution and returns its optional response.
    /// </summary>
    [Serializable]
    internal sealed class NodePoller<T> : FSharpFunc<Telnobex.UI.State.INode<T>, FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>>> {
      public Telnobex.Common.DomainTypes.VecI resolution;
      internal NodePoller(Telnobex.Common.DomainTypes.VecI resolution) {
        this.resolution = resolution;
      }
      public override FSharpOption<Telnobex.UI.DomainTypes.UIResponse<T>> Invoke(Telnobex.UI.State.INode<T> node) {
        return node.Poll(resolution);
      }
    }

    /// <summary>
    /// Draws one node with the stored renderer and resolution; NodeRenderAction does the same.
    /// </summary>
    [Serializable]
    internal sealed class NodeRenderer<T> : FSharpFunc<Telnobex.UI.State.INode<T>, Unit> {
      public Telnobex.Presentation.Renderer renderer;
      public Telnobex.Common.DomainTypes.VecI resolution;
      internal NodeRenderer(Telnobex.Presentation.Renderer renderer, Telnobex.Common.DomainTypes.VecI resolution) {
        this.renderer = renderer;
        this.resolution = resolution;
      }
      public override Unit Invoke(Telnobex.UI.State.INode<T> node) {
        node.Render(renderer, resolution);
        return null;
      }
    }

    [Serializable]
    internal sealed class NodeRenderAction<T> : FSharpFunc<Telnobex.UI.State.INode<T>, Unit> {
      public Telnobex.Presentation.Renderer renderer;
      public Telnobex.Common.DomainTypes.VecI resolution;
      internal NodeRenderAction(Telnobex.Presentation.Renderer renderer, Telnobex.Common.DomainTypes.VecI resolution) {
        this.renderer = renderer;
        this.resolution = resolution;
      }
      public override Unit Invoke(Telnobex.UI.State.INode<T> node) {
        node.Render(renderer, resolution);
        return null;
      }
    }

    /// <summary>
    /// Advances one node by the stored time step dt; NodeUpdateAction does the same.
    /// </summary>
    [Serializable]
    internal sealed class NodeUpdater<T> : FSharpFunc<Telnobex.UI.State.INode<T>, Unit> {
      public double dt;
      internal NodeUpdater(double dt) {
        this.dt = dt;
      }
      public override Unit Invoke(Telnobex.UI.State.INode<T> node) {
        node.Update(dt);
        return null;
      }
    }

    [Serializable]
    internal sealed class NodeUpdateAction<T> : FSharpFunc<Telnobex.UI.State.INode<T>, Unit> {
      public double dt;
      internal NodeUpdateAction(double dt) {
        this.dt = dt;
      }
      public override Unit Invoke(Telnobex.UI.State.INode<T> node) {
        node.Update(dt);
        return null;
      }
    }

    /// <summary>
    /// Predicate that is true while a node's Dead flag is false.
    /// </summary>
    [Serializable]
    internal sealed class IsNodeAlive<T> : FSharpFunc<Telnobex.UI.State.INode<T>, bool> {
      internal IsNodeAlive() {}
      public override bool Invoke(Telnobex.UI.State.INode<T> node) {
        return !node.Dead;
      }
    }
  }
}
