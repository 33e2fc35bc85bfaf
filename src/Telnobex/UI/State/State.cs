/*
 * Implements the game's interface nodes: timed text, sliding notices, objective checklist rows and
 * a clickable minimap, plus input-only controllers for key hooks, the camera, box selection and
 * move orders. Each node holds the info record it was built from. Set swaps in a new record of the
 * same Element case and throws on any other case; some nodes restart animations when key fields
 * change. Update advances per-frame timers from dt, and Render pushes sprites and texts into the
 * shared Renderer lists, using screenPos to turn design-unit positions into pixels. Handle and
 * Poll turn input into UIResponse values, where a null FSharpOption is F#'s None; every node here
 * reports Dead as true and ignores Kill.
 */
using System;
using System.Linq;

using Telnobex.Common;
using Telnobex.Extensions;
using Telnobex.Geometry;
using Telnobex.Presentation;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using DomainTypes = Telnobex.UI.DomainTypes;
using VecI = Telnobex.Common.DomainTypes.VecI;
using Color = Microsoft.Xna.Framework.Color;
using Texture2D = Microsoft.Xna.Framework.Graphics.Texture2D;

using static Common;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Presentation.DomainTypes;

namespace Telnobex.UI.State {
    using static DomainTypes;
    using static Helper;
    using static Element;

    [Serializable]
    public class Text<a>: INode<a> {
        internal TextInfo Info;

        internal SpriteFont font;

        /// <summary>
        /// Number of characters currently revealed; Render shows only this prefix of Info.value.
        /// </summary>
        internal int fadeIn;

        public Text (IResourceManager rm, TextInfo info) {
            Info = info;
            font = rm.Font ("Glass Gauge");
            // An animated text starts with its first character already shown; otherwise the whole
            // string appears at once.
            fadeIn = info.animate ? 1 : info.value.Length;
        }

        FSharpOption<Pos> INode<a>.Pos => FSharpOption<Pos>.Some (Info.position);

        /// <summary>
        /// Text takes no input, so every event yields None.
        /// </summary>
        FSharpOption<UIResponse<a>> INode<a>.Handle (Event _resolution, VecI _event) => null;

        /// <summary>
        /// Reveals ceil(length × 2 × dt) more characters each frame, capped at the length, so at
        /// least one character appears per frame when dt &gt; 0; e.g. 20 characters at dt 0.016
        /// gives ceil(0.64) = 1 per frame, finishing after 20 frames.
        /// </summary>
        void INode<a>.Update (double dt) => fadeIn = Math.Min (fadeIn + (int)Math.Ceiling (Info.value.Length * 2 * dt), Info.value.Length);

        void INode<a>.Render (Renderer renderer, VecI resolution) {
            (VecI pos, VecI dimensions) = screenPos (resolution, Info.position);
            // Min keeps Substring in range when fadeIn exceeds the length, as with an animated
            // empty string where fadeIn starts at 1. The font scale grows with screen width: scale
            // 1 at 1600 pixels gives 1600 / 800 / 8 = 0.25.
            renderer.texts.Add (new Presentation.DomainTypes.Text (
                Info.value.Substring (0, Math.Min (fadeIn, Info.value.Length)),
                SpriteTarget.NewScreen ((pos, dimensions)),
                font,
                Color.AntiqueWhite,
                0.95f,
                Info.scale * resolution.X / 800f / 8f
            ));
        }

        FSharpOption<UIResponse<a>> INode<a>.Poll (VecI _arg1) => null;


        void INode<a>.Set (Element<a> newInfo) {
            switch (newInfo) {
                case Element<a>.Text info:
                    Info = info.item;
                    // Every Set restarts the reveal, even when only the position or scale changed.
                    fadeIn = Info.animate ? 1 : Info.value.Length;
                    break;
                default: throw new Exception ("Invalid case in set");
            }
        }

        bool INode<a>.Dead => true;
        void INode<a>.Kill (Transition _arg2) { }
    }

    [Serializable]
    public class Notification<a>: INode<a> {
        internal NotificationInfo Info;

        internal SpriteFont font;
        internal Texture2D texture;

        /// <summary>
        /// fadeIn and movementProg run from 0 to 1; elapsed counts time since Timestamp2 last
        /// changed and drives the fade-out.
        /// </summary>
        internal double fadeIn, movementProg;
        /// <summary>
        /// Design-unit slot the notice slides away from toward Info.Position.
        /// </summary>
        internal VecI oldPos;
        internal double elapsed;

        /// <summary>
        /// A new notice slides up into its slot from one row below.
        /// </summary>
        public Notification (IResourceManager rm, NotificationInfo info) {
            Info = info;
            font = rm.Font ("Glass Gauge");
            texture = rm.Texture ("Arrow");
            oldPos = info.Position.position + new VecI (0, info.Position.size.Y);
        }

        FSharpOption<Pos> INode<a>.Pos => FSharpOption<Pos>.Some (Info.Position);

        FSharpOption<UIResponse<a>>
        INode<a>.Handle (Event @event, VecI resolution) {
            switch (@event) {
                // A selection whose two corners both map into this notice's area through
                // posToScreen counts as a click, and pans the camera to Payload.pos.
                case Event.Select select:
                    FSharpOption<VecI>
                        first = posToScreen (resolution, Info.Position, select.item2.Item1),
                        second = posToScreen (resolution, Info.Position, select.item2.Item2);
                    if (first != null && second != null) {
                        return FSharpOption<UIResponse<a>>.Some (UIResponse<a>.NewLerpCamera (Info.Payload.pos));
                    }
                    break;
                default: break;
            }
            return null;
        }

        void INode<a>.Update (double dt) {
            // At a rate of 5, fade-in and slide each finish once the summed dt reaches 0.2.
            fadeIn = Math.Min (1, fadeIn + dt * 5);
            movementProg = Math.Min (1, movementProg + dt * 5);
            elapsed = elapsed + dt;
        }

        void INode<a>.Render (Renderer renderer, VecI resolution) {
            Notification<a> that = this;
            // Unit direction from the old slot to the current one, in design units.
            Telnobex.Geometry.DomainTypes.Vec target = Vec.normalize (Telnobex.Geometry.DomainTypes.toFloat (Info.Position.position - oldPos));
            (VecI p1, VecI p2) = screenPos (resolution, Info.Position);

            VecI s = resolution;
            // The icon is a square one row high, shrunk by 4 design units so it sits inside the
            // row.
            VecI displaySize = toDisplaySize (s, new VecI (Info.Position.size.Y, Info.Position.size.Y) - new VecI (4, 4));

            // Δ is the pixel distance between the old and current slots, so the offset moves the
            // notice from the old slot's display position at movementProg 0 to the current slot at
            // movementProg 1.
            VecI p1p = toDisplayPos (resolution, oldPos);
            double Δ = Vec.distance (Telnobex.Geometry.DomainTypes.toFloat (p1), Telnobex.Geometry.DomainTypes.toFloat (p1p));
            VecI directionalOffset = Vec.discrete (target * movementProg * Δ);
            VecI offsetP = directionalOffset + p1p;

            // Opacity stays full until elapsed reaches 2.5 and then falls linearly to 0 at 5; e.g.
            // elapsed 3.75 gives (1 − 0.75) × 2 = 0.5. Max turns the negatives past 5 into 0.
            double holdHalf = Math.Max (0, that.holdForHalf (1 - elapsed / 5));

            // Fade-in and hold multiply, so both arrival and expiry dim the icon, backing and text
            // together.
            double alpha = fadeIn * holdHalf;
            Func<Color, Color> fade = t => t * (float)alpha;
            (Color priorityColour, double angle) = Info.Payload.severity switch {
                { IsInformation: true } => (Color.AntiqueWhite, Pi),
                { IsCritical: true } => (Color.Yellow, Pi),
                _ => (Color.Red, Pi)
            };
            Color firstColour = fade (priorityColour);
            // The arrow fills the square at the row's left end; its centre is half a row height
            // right of and below the slot's corner.
            renderer.sprites.Add (new Sprite (
                SpriteTarget.NewScreen ((offsetP + new VecI (p2.Y, p2.Y) / 2, displaySize)),
                angle,
                firstColour,
                0.95f,
                SpriteImage.NewTexture (texture)
            ));
            // The backing spans the whole row at 80% black scaled by alpha, at a layer depth 0.01
            // below the icon and text.
            renderer.sprites.Add (new Sprite (
                SpriteTarget.NewScreen ((offsetP + p2 / 2, p2)),
                0,
                Color.Black * (float)(0.8 * alpha),
                0.95f - 0.01f,
                SpriteImage.WhiteSquare
            ));
            // A countable notice whose Order is not 1 gets the count appended, so Order 3 adds "
            // (3)". The text starts one row height in, past the icon square.
            renderer.texts.Add (new Presentation.DomainTypes.Text (
                $"{Info.Payload.text}{(Info.Payload.countable && Info.Order != 1 ? $" ({Info.Order})" : "")}",
                SpriteTarget.NewScreen ((offsetP + new VecI (p2.Y, 0), p2)),
                font,
                firstColour,
                0.95f,
                resolution.X / 800f / 8f
            ));
        }

        FSharpOption<UIResponse<a>>
        INode<a>.Poll (VecI _arg1) => null;

        void INode<a>.Set (Element<a> newInfo) {
            switch (newInfo) {
                case Element<a>.Notification info:
                    NotificationInfo updatedInfo = info.item;
                    // A new Timestamp2 restarts the hold-and-fade timer, so a repeated notice
                    // stays visible for the full time again.
                    if (!DateTime.Equals (updatedInfo.Timestamp2, Info.Timestamp2)) {
                        elapsed = 0;
                    }
                    // When the slot changes, the slide restarts from the previous slot; fadeIn is
                    // left alone, so an already visible notice keeps its opacity.
                    if (!updatedInfo.Position.Equals (Info.Position)) {
                        this.oldPos = Info.Position.position;
                        this.movementProg = 0;
                    }
                    this.Info = updatedInfo;
                    break;
                default: throw new Exception ($"Invalid case in set");
            }
        }
        bool INode<a>.Dead => true;
        void INode<a>.Kill (Transition _arg2) { }

        /// <summary>
        /// Doubles the input and caps it at 1, so only the lower half of a falling 1 to 0 range
        /// produces the fade.
        /// </summary>
        internal double holdForHalf (double value) => Math.Min (1, value * 2);
    }

    [Serializable]
    public partial class Objective<a>: INode<a> {
        internal ObjectiveInfo Info;

        internal bool mouseDown;

        internal SpriteFont font;

        internal Texture2D uncheckedTex;

        internal Texture2D checkedTex;

        public Objective (IResourceManager rm, ObjectiveInfo info) {
            Info = info;
            font = rm.Font ("Glass Gauge");
            uncheckedTex = rm.Texture ("UI/Checkbox-Unchecked");
            checkedTex = rm.Texture ("UI/Checkbox-Checked");
        }

        /// <summary>
        /// Objectives are listed one row each from the top-left corner, in their order.
        /// </summary>
        internal Pos pos () => new Pos (new VecI (10, 10 + Info.Index * 25), new VecI (300, 20));

        FSharpOption<Pos> INode<a>.Pos => FSharpOption<Pos>.Some (pos ());
        /// <summary>
        /// Objective rows are display-only and produce no response to events or polls.
        /// </summary>
        FSharpOption<UIResponse<a>> INode<a>.Handle (Event _event, VecI _resolution) => null;
        FSharpOption<UIResponse<a>> INode<a>.Poll (VecI _arg1) => null;
        void INode<a>.Update (double _dt) { }
        bool INode<a>.Dead => true;
        void INode<a>.Kill (Transition _arg2) { }

        void INode<a>.Render (Renderer renderer, VecI resolution) {
            (VecI position, VecI dimensions) = screenPos (resolution, pos ());
            // A 4×4 design-unit margin in pixels, taken off the row-high square to size the
            // checkbox.
            VecI boxsize = toDisplaySize (resolution, new VecI (4, 4));
            VecI checkbox = new VecI (dimensions.Y, dimensions.Y) - boxsize;
            // The checkbox sits in the row's leftmost square, centred half a row height from its
            // corner; its texture follows CompletedFlag.
            renderer.sprites.Add (new Sprite (
                 SpriteTarget.NewScreen ((position + new VecI (dimensions.Y, dimensions.Y) / 2, checkbox)),
                 0,
                 Color.AntiqueWhite,
                 0.95f,
                 SpriteImage.NewTexture (this.Info.CompletedFlag ? this.checkedTex : this.uncheckedTex)
            ));
            // Translucent backing for the whole row, one hundredth lower in layer depth than the
            // checkbox and text.
            renderer.sprites.Add (new Sprite (
                SpriteTarget.NewScreen ((position + dimensions / 2, dimensions)),
                0,
                Color.Black * 0.8f,
                0.95f - 0.01f,
                SpriteImage.WhiteSquare
            ));
            // The text starts one row height to the right, clear of the checkbox; unlike Text, its
            // scale depends only on screen width.
            renderer.texts.Add (new Presentation.DomainTypes.Text (this.Info.TextValue, SpriteTarget.NewScreen ((position + new VecI (dimensions.Y, 0), dimensions)), this.font, Color.AntiqueWhite, 0.95f, resolution.X / 800f / 8f ));
        }

        void INode<a>.Set (Element<a> newInfo) {
            switch (newInfo) {
                case Element<a>.Objective info:
                    this.Info = info.item;
                    break;
                default: throw new Exception ($"Invalid case in set");
            }
        }
    }

    [Serializable]
    public partial class Minimap<a>: INode<a> {
        internal MinimapInfo<a> Info;

        internal bool mouseDown;

        /// <summary>
        /// Position within one pulse cycle of the alert markers, kept in [0, 1) by Update.
        /// </summary>
        internal double Phase;

        internal Texture2D texture;

        public Minimap (IResourceManager rm, MinimapInfo<a> info) {
            Info = info;
            texture = rm.Texture ("UI/Alert");
        }

        /// <summary>
        /// A point inside the minimap, in design units from its corner, becomes the click action at
        /// that relative map position.
        /// </summary>
        internal FSharpOption<UIResponse<a>> toAction (VecI point) =>
            FSharpOption<UIResponse<a>>.Some (UIResponse<a>.NewAction (Info.onClick.Invoke (Telnobex.Geometry.DomainTypes.vec (point.X / (double)Info.Location.size.X, point.Y / (double)Info.Location.size.Y))));

        FSharpOption<Pos> INode<a>.Pos => FSharpOption<Pos>.Some (Info.Location);
        FSharpOption<UIResponse<a>> INode<a>.Poll (VecI _arg1) => null;
        // The alert pulse repeats once per unit of Phase.
        void INode<a>.Update (double dt) => Phase = (Phase + dt) % 1.0;
        bool INode<a>.Dead => true;
        void INode<a>.Kill (Transition _arg2) { }

        FSharpOption<UIResponse<a>> INode<a>.Handle (Event @event, VecI resolution) {
            switch (@event) {
                case Event.ButtonDown button:
                    // A left press inside the map starts a drag and acts at once; e.g. a press at
                    // (150, 50) in a 300×100 map calls onClick with (0.5, 0.5).
                    if (button.item1.IsLeft && posToScreen (resolution, Info.Location, button.item3) is FSharpOption<VecI> v1) {
                        mouseDown = true;
                        return toAction (v1.Value);
                    }
                    break;
                case Event.MouseMove m:
                    // A move acts only during a drag and only while the pointer is inside the map;
                    // leaving the area pauses the actions without ending the drag.
                    if (posToScreen (resolution, Info.Location, m.item1) is FSharpOption<VecI> v2 && mouseDown) {
                        return toAction (v2.Value);
                    }
                    break;
                case Event.ButtonUp up:
                    // Any left release ends the drag, wherever it happens, so pressing inside and
                    // releasing outside still stops further actions.
                    if (up.item1.IsLeft) {
                        mouseDown = false;
                        return null;
                    }
                    break;
            }
            return null;
        }

        void INode<a>.Render (Renderer renderer, VecI resolution) {
            double amp = 0.5;
            // Sin of Phase times Tau makes lerp swing between 0.5 and 1.5 over one whole unit of
            // Phase; it scales each alert marker.
            double lerp = 1 + amp * Math.Sin (Phase * Tau);
            // Each entry in AlertList is drawn by MinimapRenderer with the current pulse factor.
            SeqModule.Iterate (new App.Spawning.MinimapHandlers.MinimapRenderer<a> (this, renderer, resolution, lerp), Info.AlertList);
            var (pos, dimensions) = screenPos (resolution, Info.Location);
            // The map image is not drawn here; the node only stores its pixel rectangle on the
            // renderer as minimapDrawTarget.
            renderer.minimapDrawTarget = FSharpOption<Tuple<VecI, VecI>>.Some (Tuple.Create (pos, dimensions));
        }

        void INode<a>.Set (Element<a> newInfo) {
            switch (newInfo) {
                case Element<a>.Minimap info:
                    Info = info.item;
                    break;
                default: throw new Exception ($"Invalid case in set");
            }
        }
    }

    [Serializable]
    public class KeyHook<a>: INode<a> {
        internal KeyHookInfo<a> Info;

        public KeyHook (KeyHookInfo<a> info) {
            Info = info;
        }

        /// <summary>
        /// No screen area; the hook reacts only to key presses.
        /// </summary>
        FSharpOption<Pos> INode<a>.Pos => null;
        void INode<a>.Render (Renderer _renderer, VecI _resolution) { }
        FSharpOption<UIResponse<a>> INode<a>.Poll (VecI _arg1) => null;
        void INode<a>.Update (double _dt) { }
        bool INode<a>.Dead => true;
        void INode<a>.Kill (Transition _arg2) { }

        FSharpOption<UIResponse<a>> INode<a>.
        Handle (Event @event, VecI _resolution) {
            switch (@event) {
                case Event.ButtonDown button:
                    // Only presses of Info.Key fire; releases and other keys yield None.
                    if (
                        button.item1 is ButtonPress.Key k
                        && k.item == Info.Key
                    ) {
                        // Handler is invoked with null, which is F#'s unit value.
                        return FSharpOption<UIResponse<a>>.Some (UIResponse<a>.NewAction (Info.Handler.Invoke (null)));
                    }
                    break;
            }
            return null;
        }

        void INode<a>.Set (Element<a> newInfo) {
            switch (newInfo) {
                case Element<a>.KeyHook info:
                    Info = info.item;
                    break;
                default: throw new Exception ($"Invalid case in set");
            }
        }
    }

    [Serializable]
    public class CameraController<a>: INode<a> {
        /// <summary>
        /// Last pointer position in pixels; it stays null until the first mouse move, and Poll pans
        /// nothing before then.
        /// </summary>
        internal VecI mousePos;

        FSharpOption<Pos> INode<a>.Pos => null;
        void INode<a>.Render (Renderer _renderer, VecI _resolution) { }

        /// <summary>
        /// Pans toward the screen edge the pointer rests at, once the pointer has been seen.
        /// </summary>
        FSharpOption<UIResponse<a>> INode<a>.Poll (VecI resolution) =>
            mousePos == null ? null : FSharpOption<UIResponse<a>>.Some (UIResponse<a>.NewPanCamera (Internal.panDirection (mousePos, resolution)));

        void INode<a>.Update (double _dt) { }
        void INode<a>.Set (Element<a> _element) { }
        bool INode<a>.Dead => true;
        void INode<a>.Kill (Transition _arg2) { }

        FSharpOption<UIResponse<a>>
        INode<a>.Handle (Event @event, VecI _resolution) {
            switch (@event) {
                case Event.MouseMove mouse:
                    // Recording the pointer position yields None.
                    VecI pos = mouse.item1;
                    mousePos = pos;
                    break;
                case Event.ButtonDown button:
                    // Scroll arrives as a ButtonDown, and its integer direction is passed straight
                    // to ScrollCamera.
                    if (button.item1 is ButtonPress.Scroll s) {
                        int direction = s.item;
                        return FSharpOption<UIResponse<a>>.Some (UIResponse<a>.NewScrollCamera (direction));
                    }
                    break;
            }
            return null;
        }
    }
    [Serializable]
    public class SelectionController<a>: INode<a> {
        /// <summary>
        /// Pixel point where the current box drag began, or None when no drag is under way.
        /// </summary>
        internal FSharpOption<VecI> selectStart;
        /// <summary>
        /// Latest cursor position for the box drawn while dragging; (0, 0) until the first move.
        /// </summary>
        internal VecI mousePos = new VecI (0, 0);

        FSharpOption<Pos> INode<a>.Pos => null;
        FSharpOption<UIResponse<a>> INode<a>.Poll (VecI _arg1) => null;
        void INode<a>.Update (double _dt) { }
        void INode<a>.Set (Element<a> _element) { }
        bool INode<a>.Dead => true;
        void INode<a>.Kill (Transition _arg2) { }

        FSharpOption<UIResponse<a>>
        INode<a>.Handle (Event @event, VecI resolution) {
            switch (@event) {
                case Event.MouseMove mm:
                    VecI pos = mm.item1;
                    mousePos = pos;
                    break;
                case Event.ButtonUp up:
                    if (up.item1.IsLeft) {
                        VecI b = up.item3;
                        // When no press was recorded, the mapped option is empty and the release
                        // yields nothing; otherwise the modifiers pick the kind of selection.
                        return OptionModule.Map (new App.Spawning.SelectionHandlers.SelectionStartHandler<a> (this, b, up.item2), selectStart);
                    }
                    break;
                case Event.ButtonDown bd:
                    if (bd.item1.IsLeft) {
                        VecI v = bd.item3;
                        // The box start is set on every left press and cleared on release, so
                        // Render draws a box from the press point to the cursor while dragging.
                        selectStart = FSharpOption<VecI>.Some (v);
                    }
                    else if (bd.item1 is ButtonPress.Key key) {
                        switch (key.item) {
                            // Tab cycles ability groups; other keys yield None.
                            case Keys.Tab:
                                return FSharpOption<UIResponse<a>>.Some (UIResponse<a>.CycleAbilityGroups);
                        }
                    }
                    break;
                case Event.DoublePress button:
                    if (button.item1.IsLeft) {
                        VecI v = button.item3;
                        // The press that made the double-click starts no box, so its release
                        // does not replace the selection made here.
                        selectStart = null;
                        // Both corners are the click point, giving a zero-size box at the
                        // double-click. A non-null result from Set.contains means Shift is held,
                        // which picks the appending variant.
                        if (Telnobex.Extensions.Set.contains (ButtonModifier.Shift, button.item2) != null) {
                            return FSharpOption<UIResponse<a>>.Some (UIResponse<a>.NewSelectAppendAlike (Tuple.Create (v, v)));
                        }
                        else {
                            return FSharpOption<UIResponse<a>>.Some (UIResponse<a>.NewSelectAlike (Tuple.Create (v, v)));
                        }
                    }
                    break;
            }
            return null;
        }

        void INode<a>.Render (Renderer renderer, VecI resolution) {
            // The box is drawn only while selectStart holds a press point.
            OptionModule.Iterate (new App.Spawning.SelectionHandlers.SelectionBoxRenderer<a> (this, renderer), selectStart);
        }
    }


    [Serializable]
    public class MoveController<a>: INode<a> {
        /// <summary>
        /// No area, no drawing and no per-frame state: the node only turns right presses into
        /// orders.
        /// </summary>
        FSharpOption<Pos> INode<a>.Pos => null;
        void INode<a>.Render (Renderer _renderer, VecI _resolution) { }
        FSharpOption<UIResponse<a>> INode<a>.Poll (VecI _arg1) => null;
        void INode<a>.Update (double _dt) { }
        void INode<a>.Set (Element<a> _element) { }
        bool INode<a>.Dead => true;
        void INode<a>.Kill (Transition _arg2) { }

        FSharpOption<UIResponse<a>>
        INode<a>.Handle (Event @event, VecI _arg1) {
            switch (@event) {
                case Event.ButtonDown button:
                    // A right press issues an order at the click point. Ctrl makes it a rally
                    // point instead of a move, and schedule derives the scheduling from the same
                    // modifier set.
                    if (button.item1.IsRight) {
                        VecI v = button.item3;
                        FSharpSet<ButtonModifier> mods = button.item2;
                        Ability ability = mods.Contains (ButtonModifier.Ctrl)
                            ? Ability.RallyPoint
                            : Ability.Move;
                        return FSharpOption<UIResponse<a>>.Some (UIResponse<a>.NewUseAbility (Tuple.Create (AbilityUse.NewScheduled (schedule (mods), v), ability)));
                    }
                    break;
            }
            return null;
        }
    }
}
