/*
 * Drives the UI end to end: each test pushes the pause menu or the gameplay HUD onto a fresh root,
 * turns made-up mouse and keyboard states into events through an input processor, and checks the
 * responses the root returns. The frames are spaced 100 ms apart in simulated time, so input that
 * depends on timing, such as a double click, plays out the same way on every run. Camera edge-pan
 * responses are dropped before any assertion.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Telnobex.UI.DomainTypes;
using VecI = Telnobex.Common.DomainTypes.VecI;
using GroupEvent = Telnobex.Common.DomainTypes.GroupEvent;
using Response = Telnobex.UI.DomainTypes.UIResponse<Telnobex.GlobalEffect>;

namespace Telnobex.Tests
{
    public class UITests
    {
        static readonly NoAssets Assets = new NoAssets();
        /// <summary>
        /// Screen size passed to every HandleAll call; the pixel positions in the tests, such as
        /// the pause menu's Back button around (400, 300), are in this 800 by 600 space.
        /// </summary>
        static readonly VecI Resolution = new VecI(800, 600);

        // The root showing a screen, as UIStack.update hands it the state pushed on top.
        static UI.Root<GlobalEffect> Shown(FSharpList<Element<GlobalEffect>> screen)
        {
            var root = new UI.Root<GlobalEffect>(Assets);
            root.Set(Transition.Push, screen);
            return root;
        }

        static FSharpList<Element<GlobalEffect>> Hud()
        {
            var world = new World(Assets, Environment.WorldMap.emptyFromSize(new VecI(1, 1), new Common.Random(new System.Random(1)), false));
            return Menu.gameplayMenu(world, Internal.defaultUIFilter, null, Unit.Selection.primaryCommandPalette(Assets),
                FSharpList<Tuple<DateTime, int, DomainTypes.Notification>>.Empty);
        }

        /// <summary>
        /// Only the pointer position, the left button and the held keys change. The wheel is 0 and
        /// every other button stays released, so a click is a frame with leftDown true between
        /// frames where it is false.
        /// </summary>
        static (MouseState, KeyboardState) At(int x, int y, bool leftDown = false, params Keys[] keys) =>
            (new MouseState(x, y, 0, leftDown ? ButtonState.Pressed : ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released),
             new KeyboardState(keys));

        // One input state a frame, 100 ms apart, through the input processor into the root; the
        // camera's steady edge-pan answers are left out.
        static Response[] Feed(UI.Root<GlobalEffect> root, params (MouseState, KeyboardState)[] frames)
        {
            // A new processor on each call, so no press or timing from an earlier feed carries
            // into this one.
            var input = new UI.InputProcessor();
            var start = new DateTime(2020, 1, 1);
            // Frame i is stamped start + 100·i ms, so four frames fall at 0, 100, 200 and 300 ms.
            // Each frame's events go through one HandleAll call, and the responses are flattened
            // in frame order.
            return frames.SelectMany((frame, i) =>
                    root.HandleAll(ListModule.OfSeq(input.Update(frame.Item1, frame.Item2, start.AddMilliseconds(100 * i))), Resolution).ToList())
                .Where(response => !(response is Response.PanCamera)).ToArray();
        }

        static GlobalEffect[] Actions(Response[] responses) => responses.OfType<Response.Action>().Select(action => action.Item).ToArray();

        [Fact]
        public void ALeftClickInsideAMenuButtonGivesItsEffectAndOutsideGivesNone()
        {
            // The pause screen's Back button spans (250, 275) to (550, 325).
            var inside = Feed(Shown(Menu.pause(Assets)), At(400, 300), At(400, 300, true), At(400, 300));
            // Hover, press and release make one full click, and Equal also requires the effect to
            // arrive exactly once.
            Assert.Equal(new[] { GlobalEffect.ExitUIState }, Actions(inside));
            var outside = Feed(Shown(Menu.pause(Assets)), At(100, 100), At(100, 100, true), At(100, 100));
            Assert.Empty(Actions(outside));
        }

        [Fact]
        public void CtrlDigitCreatesAControlGroupAndADigitSelectsIt()
        {
            // Frame 0 holds Ctrl and 3, frame 1 releases everything, and frame 2 presses 3 alone,
            // so the second 3 is a new press rather than one still held.
            var responses = Feed(Shown(Hud()), At(400, 200, false, Keys.LeftControl, Keys.D3), At(400, 200), At(400, 200, false, Keys.D3));
            // Equal compares in order, so the create must come before the select and no other
            // control-group response may appear.
            Assert.Equal(new[] { Response.NewControlGroup(GroupEvent.NewCreate(3)), Response.NewControlGroup(GroupEvent.NewSelect(3)) },
                responses.Where(response => response is Response.ControlGroup));
        }

        [Fact]
        public void AShiftDragAppendsTheDraggedRectangleToTheSelection()
        {
            // Press at (100, 100), drag to (300, 200) with Shift held, and release there still
            // holding Shift. The expected rectangle runs from the press point to the release
            // point.
            var responses = Feed(Shown(Hud()), At(100, 100), At(100, 100, true), At(300, 200, true, Keys.LeftShift), At(300, 200, false, Keys.LeftShift));
            Assert.Contains(Response.NewSelectAppend(Tuple.Create(new VecI(100, 100), new VecI(300, 200))), responses);
        }

        [Fact]
        public void F10OnTheHudPauses()
        {
            var responses = Feed(Shown(Hud()), At(400, 200), At(400, 200, false, Keys.F10));
            Assert.Equal(new[] { GlobalEffect.TogglePause }, Actions(responses));
        }

        [Fact]
        public void ASecondClickWithinTheDoubleClickDelayIsADoublePress()
        {
            var input = new UI.InputProcessor();
            var start = new DateTime(2020, 1, 1);
            Event[] Frame((MouseState, KeyboardState) state, int ms) => input.Update(state.Item1, state.Item2, start.AddMilliseconds(ms)).ToArray();
            Frame(At(200, 200), 0);
            Assert.DoesNotContain(Frame(At(200, 200, true), 100), e => e is Event.DoublePress);
            Frame(At(200, 200), 200);
            // This press comes at 300 ms, 200 ms after the press at 100 ms, and is reported as a
            // double press.
            Assert.Contains(Frame(At(200, 200, true), 300), e => e is Event.DoublePress);
            Frame(At(200, 200), 400);
            // This press comes at 2000 ms, 1700 ms after the last one, which is too long a gap for
            // a double press.
            Assert.DoesNotContain(Frame(At(200, 200, true), 2000), e => e is Event.DoublePress);
            // On the HUD a double click selects the units alike to the one under the pointer.
            var responses = Feed(Shown(Hud()), At(200, 200), At(200, 200, true), At(200, 200), At(200, 200, true));
            // Through Feed the presses fall at 100 and 300 ms, the same 200 ms gap, and the
            // pointer position is both corners of the response.
            Assert.Contains(Response.NewSelectAlike(Tuple.Create(new VecI(200, 200), new VecI(200, 200))), responses);
        }
    }
}
