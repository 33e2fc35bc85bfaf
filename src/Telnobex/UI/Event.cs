using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Input;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.UI
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Event
    {
        /// <summary>
        /// The input events between two polls: a move (flagged while the left button is held), then
        /// every mouse button, wheel turn and key that went down or up, all at the new pointer
        /// position with the modifiers held now.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1, 1, 1, 1 })]
        public static IEnumerable<DomainTypes.Event> fromStateChange(MouseState oldMouse, KeyboardState oldKeyboard, MouseState newMouse, KeyboardState newKeyboard)
        {
            // Events are added in a fixed order: move, then left, right and middle button, then
            // wheel, then key downs, then key ups.
            var events = new List<DomainTypes.Event>();
            var pos = new VecI(newMouse.X, newMouse.Y);
            // Modifiers come only from the new keyboard. A Shift pressed during this poll already
            // counts for the events in it.
            var mods = new List<DomainTypes.ButtonModifier>();
            if (newKeyboard.IsKeyDown(Keys.LeftShift) || newKeyboard.IsKeyDown(Keys.RightShift))
                mods.Add(DomainTypes.ButtonModifier.Shift);
            if (newKeyboard.IsKeyDown(Keys.LeftControl) || newKeyboard.IsKeyDown(Keys.RightControl))
                mods.Add(DomainTypes.ButtonModifier.Ctrl);
            if (newKeyboard.IsKeyDown(Keys.LeftAlt) || newKeyboard.IsKeyDown(Keys.RightAlt))
                mods.Add(DomainTypes.ButtonModifier.Alt);
            var modifiers = SetModule.OfSeq(mods);
            // A move is reported only when the position changed. Its flag is true while the left
            // button is down in the new state.
            if (oldMouse.X != newMouse.X || oldMouse.Y != newMouse.Y)
                events.Add(DomainTypes.Event.NewMouseMove(pos, newMouse.LeftButton == ButtonState.Pressed));
            void button(ButtonState before, ButtonState after, DomainTypes.ButtonPress press)
            {
                // Only a change of state counts, so a click that begins and ends between two polls
                // is lost.
                if (before != after)
                    events.Add(after == ButtonState.Pressed ? DomainTypes.Event.NewButtonDown(press, modifiers, pos) : DomainTypes.Event.NewButtonUp(press, modifiers, pos));
            }
            button(oldMouse.LeftButton, newMouse.LeftButton, DomainTypes.ButtonPress.Left);
            button(oldMouse.RightButton, newMouse.RightButton, DomainTypes.ButtonPress.Right);
            button(oldMouse.MiddleButton, newMouse.MiddleButton, DomainTypes.ButtonPress.Middle);
            // Only the sign of the wheel change is kept: +120 and +360 both give Scroll(1). The
            // wheel gives a ButtonDown and never a ButtonUp.
            if (newMouse.ScrollWheelValue != oldMouse.ScrollWheelValue)
                events.Add(DomainTypes.Event.NewButtonDown(DomainTypes.ButtonPress.NewScroll(Math.Sign(newMouse.ScrollWheelValue - oldMouse.ScrollWheelValue)), modifiers, pos));
            // A key held in both states yields nothing. GetPressedKeys sets the order within each
            // loop.
            foreach (Keys key in newKeyboard.GetPressedKeys())
                if (oldKeyboard.IsKeyUp(key))
                    events.Add(DomainTypes.Event.NewButtonDown(DomainTypes.ButtonPress.NewKey(key), modifiers, pos));
            foreach (Keys key in oldKeyboard.GetPressedKeys())
                if (newKeyboard.IsKeyUp(key))
                    events.Add(DomainTypes.Event.NewButtonUp(DomainTypes.ButtonPress.NewKey(key), modifiers, pos));
            return events;
        }
    }
}
