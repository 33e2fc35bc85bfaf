/*
 * Function objects for box selection on a SelectionController. SelectionStartHandler turns a
 * finished drag into a selection response chosen by the held modifier keys. SelectionBoxRenderer
 * adds a translucent sprite spanning a start point and controller.mousePos. The start handler
 * clears controller.selectStart, so afterwards the controller holds no start point.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using Telnobex.Extensions;
using Telnobex.Presentation;
using Telnobex.UI.State;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Presentation.DomainTypes;
using static Telnobex.UI.DomainTypes;
using static System.Math;

namespace App.Spawning {
  static class SelectionHandlers {
    [Serializable]
    internal sealed class SelectionStartHandler<T> : FSharpFunc<VecI, UIResponse<T>> {
      public SelectionController<T> controller;
      public VecI pos;
      public FSharpSet<ButtonModifier> modifiers;
      internal SelectionStartHandler(SelectionController<T> controller, VecI pos, FSharpSet<ButtonModifier> modifiers) {
        this.controller = controller;
        this.pos = pos;
        this.modifiers = modifiers;
      }
      public override UIResponse<T> Invoke(VecI start) {
        // The start point is cleared before the response is built; the rectangle is the pair
        // (start, pos) in that order.
        controller.selectStart = null;
        var selectorSize = new Tuple<VecI, VecI>(start, pos);
        // The widest modifier set is checked first: Ctrl and Shift together give
        // SelectAppendAlike, Ctrl alone SelectAlike, Shift alone SelectAppend, and none gives
        // Select. A non-null result counts as a match. Ctrl+Shift must come first, since the
        // single-key tests would also match it.
        var matchValue = Set.containsAll<ButtonModifier>(ListModule.OfArray<ButtonModifier>(new ButtonModifier[2] {ButtonModifier.Ctrl, ButtonModifier.Shift}), modifiers);
        if (matchValue != null) {
          return UIResponse<T>.NewSelectAppendAlike(selectorSize);
        }
        else {
          var matchValue_1 = Set.contains<ButtonModifier>(ButtonModifier.Ctrl, modifiers);
          if (matchValue_1 != null) {
            return UIResponse<T>.NewSelectAlike(selectorSize);
          }
          else {
            var matchValue_2 = Set.contains<ButtonModifier>(ButtonModifier.Shift, modifiers);
            if (matchValue_2 != null) {
              return UIResponse<T>.NewSelectAppend(selectorSize);
            }
            else {
              return UIResponse<T>.NewSelect(selectorSize);
            }
          }
        }
      }
    }

    [Serializable]
    internal sealed class SelectionBoxRenderer<T> : FSharpFunc<VecI, Unit> {
      public SelectionController<T> controller;
      public Renderer renderer;
      internal SelectionBoxRenderer(SelectionController<T> controller, Renderer renderer) {
        this.controller = controller;
        this.renderer = renderer;
      }
      public override Unit Invoke(VecI selectStart) {
        VecI delta;
        VecI mousePos = controller.mousePos;
        // The box is centred halfway between start and mouse, with absolute side lengths, so a
        // drag in any direction works. For example, start (10, 20) and mouse (50, 0) give delta
        // (40, -20), centre (30, 10) and size (40, 20).
        delta = mousePos - selectStart;
        VecI difference = delta / 2;
        var centre = selectStart + difference;
        renderer.sprites.Add(new Telnobex.Presentation.DomainTypes.Sprite(SpriteTarget.NewScreen((centre, new VecI(Abs(delta.X), Abs(delta.Y)))), 0, new Microsoft.Xna.Framework.Color(0, 50, 0, 80), 0.74f, SpriteImage.WhiteSquare));
        return null;
      }
    }
  }
}
