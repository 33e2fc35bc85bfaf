/*
 * Turns successive mouse and keyboard states into UI events. Update diffs each new state against
 * the stored previous one, then adds derived events: a DoublePress when a button is pressed again
 * close in time and place, and a Select when the left button is released after a left press.
 * Per-button press history and the pending selection start persist between calls, so events depend
 * on the order of calls. Render draws a pointer at the last recorded mouse position.
 */
using System;
using System.Collections.Generic;
using Telnobex.Common;
using Telnobex.Extensions;
using Telnobex.Geometry;
using static Telnobex.UI.DomainTypes;
using Telnobex.Presentation;
using static Telnobex.Presentation.DomainTypes;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using VecI = Telnobex.Common.DomainTypes.VecI;
using Color = Microsoft.Xna.Framework.Color;
using Telnobex.Common.IL;

namespace Telnobex.UI {
    public class InputProcessor {
        internal MouseState mouseState;
        internal KeyboardState keyboardState;
        /// <summary>
        /// Holds the time and position of each button's most recent press and is overwritten on
        /// every ButtonDown.
        /// </summary>
        internal Dictionary<ButtonPress, Tuple<DateTime, VecI>> lastPress;
        internal TimeSpan doubleClickDelay;
        /// <summary>
        /// Set on a left ButtonDown and cleared once a left ButtonUp produces a Select.
        /// </summary>
        internal FSharpOption<VecI> selectStart;

        public InputProcessor() {
            lastPress = new Dictionary<ButtonPress, Tuple<DateTime, VecI>>();
            doubleClickDelay = TimeSpan.FromMilliseconds(500);
        }

        public IEnumerable<DomainTypes.Event> Update(MouseState newMouseState, KeyboardState newKeyboardState, DateTime now) {
            // On the first call the stored states are the default MouseState and KeyboardState, so
            // the diff is against those.
            var events = Event.fromStateChange(mouseState, keyboardState, newMouseState, newKeyboardState);
            mouseState = newMouseState;
            keyboardState = newKeyboardState;
            // A DoublePress event is added alongside a qualifying ButtonDown event and does not
            // replace it; releasing the left button adds a Select over the dragged rectangle. The
            // list is built at once, so the presses are recorded exactly once.
            return ListModule.OfSeq(Seq.intersperseChosen(FSharpFunc<DomainTypes.Event, FSharpOption<DomainTypes.Event>>.FromConverter(item => {
                if (item is DomainTypes.Event.ButtonDown bp) {
                    // The check runs before lastPress is updated, so it compares with the previous
                    // press and not with this one.
                    bool isDouble = doublePressed(bp.Item1, now, bp.Item3);
                    lastPress[bp.Item1] = Tuple.Create(now, bp.Item3);
                    if (bp.Item1.IsLeft)
                        selectStart = FSharpOption<VecI>.Some(bp.Item3);
                    return isDouble ? FSharpOption<DomainTypes.Event>.Some(new DomainTypes.Event.DoublePress(bp.Item1, bp.Item2, bp.Item3)) : null;
                }
                if (item is DomainTypes.Event.ButtonUp up && up.Item1.IsLeft && selectStart != null) {
                    var start = selectStart.Value;
                    selectStart = null;
                    // The Select spans from the left press position to the release position.
                    return FSharpOption<DomainTypes.Event>.Some(DomainTypes.Event.NewSelect(up.Item2, Tuple.Create(start, up.Item3)));
                }
                return null;
            }), events));
        }

        public void Render(Renderer renderer, Common.DomainTypes.Settings settings) {
            if (settings.renderPointer) {
                // The pointer is a 10×10 white square tinted NavajoWhite at layer 0.9, placed at
                // the mouse position recorded by the last Update.
                renderer.sprites.Add(
                    new Presentation.DomainTypes.Sprite(Presentation.DomainTypes.SpriteTarget.NewScreen((new VecI(mouseState.X, mouseState.Y), new VecI(10, 10))), 0d, Color.NavajoWhite, 0.9f, Presentation.DomainTypes.SpriteImage.WhiteSquare));
            }
            
        }

        internal bool doublePressed(ButtonPress button, DateTime now, VecI pos) {
            Tuple<DateTime,VecI> tuple = null;
            if (lastPress.TryGetValue(button, out tuple)) {
                var (lastTime, lastPos) = tuple;
                // Within 500 ms is strict: a press 499 ms after the last one qualifies, but one at
                // 500 ms does not. The distance must be under 5, so an offset of (3, 4), which is
                // exactly 5, fails.
                var timeMatches = DateTime.Compare(lastTime + doubleClickDelay, now) > 0;
                var posAlmostMatches = Telnobex.Geometry.Vec.length((lastPos - pos).toDouble()) < 5;
                return timeMatches && posAlmostMatches;
            }
            // A button with no recorded press, such as its first press, never counts as a double
            // press.
            return false;
        }
    }
}
