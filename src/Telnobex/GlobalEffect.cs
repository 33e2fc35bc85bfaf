/*
 * Encodes a discriminated union of game-wide effects as a class hierarchy keyed by an integer tag.
 * Cases without data are single shared instances held in static properties. Cases with data are
 * subclasses built only through the New factories, and each stores one read-only payload. Tag
 * tells every case apart, including the data-free ones that share one class. A data case's payload
 * is read by casting to its subclass and reading Item.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex
{
    /// <summary>
    /// Effects on the whole game, handled by Game.globalReducer (View.cs).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class GlobalEffect
    {
        /// <summary>
        /// One constant per case, numbered from 0 in declaration order; every instance's Tag is one
        /// of these.
        /// </summary>
        public static class Tags
        {
            public const int Quit = 0;
            public const int Notify = 1;
            public const int LerpCamera = 2;
            public const int PushUIState = 3;
            public const int PopUIState = 4;
            public const int ExitUIState = 5;
            public const int SwapUIState = 6;
            public const int Victory = 7;
            public const int Defeat = 8;
            public const int LoadLevel = 9;
            public const int OpenMainMenu = 10;
            public const int SetUIFilter = 11;
            public const int SetCameraRelative = 12;
            public const int TogglePause = 13;
            public const int FlipShowGrid = 14;
            public const int FlipShowUnitDebugInfo = 15;
            public const int FlipShowConsole = 16;
            public const int ToggleFullscreen = 17;
            public const int ToggleFog = 18;
        }

        /// <summary>
        /// Set once by the constructor and never changed; it is the only thing that tells apart
        /// data-free cases, since they share one class.
        /// </summary>
        public int Tag { get; }

        /// <summary>
        /// The constructor is internal, so instances come only from this class's static properties,
        /// factories and nested cases.
        /// </summary>
        internal GlobalEffect(int tag) { Tag = tag; }

        /// <summary>
        /// A single class serves every case without data; instances differ only in their tag.
        /// </summary>
        [Serializable]
        internal sealed class _Case : GlobalEffect { internal _Case(int tag) : base(tag) { } }

        /// <summary>
        /// Each data-free case is created once when the type initializes, so every use shares the
        /// same object and reference comparison works.
        /// </summary>
        public static GlobalEffect Quit { get; } = new _Case(Tags.Quit);
        public static GlobalEffect PopUIState { get; } = new _Case(Tags.PopUIState);
        public static GlobalEffect ExitUIState { get; } = new _Case(Tags.ExitUIState);
        public static GlobalEffect Defeat { get; } = new _Case(Tags.Defeat);
        public static GlobalEffect OpenMainMenu { get; } = new _Case(Tags.OpenMainMenu);
        public static GlobalEffect TogglePause { get; } = new _Case(Tags.TogglePause);
        public static GlobalEffect FlipShowGrid { get; } = new _Case(Tags.FlipShowGrid);
        public static GlobalEffect FlipShowUnitDebugInfo { get; } = new _Case(Tags.FlipShowUnitDebugInfo);
        public static GlobalEffect FlipShowConsole { get; } = new _Case(Tags.FlipShowConsole);
        public static GlobalEffect ToggleFullscreen { get; } = new _Case(Tags.ToggleFullscreen);
        public static GlobalEffect ToggleFog { get; } = new _Case(Tags.ToggleFog);

        /// <summary>
        /// Factories for cases that carry data, each wrapping its argument in the subclass with the
        /// matching tag.
        /// </summary>
        public static GlobalEffect NewNotify(DomainTypes.Notification item) => new Notify(item);
        public static GlobalEffect NewLerpCamera(Vec item) => new LerpCamera(item);
        /// <summary>
        /// PushUIState and SwapUIState hold UI elements whose own effect type is GlobalEffect, so
        /// those elements can raise further global effects.
        /// </summary>
        public static GlobalEffect NewPushUIState(FSharpList<UI.DomainTypes.Element<GlobalEffect>> item) => new PushUIState(item);
        public static GlobalEffect NewSwapUIState(FSharpList<UI.DomainTypes.Element<GlobalEffect>> item) => new SwapUIState(item);
        public static GlobalEffect NewVictory(string item) => new Victory(item);
        public static GlobalEffect NewLoadLevel(string item) => new LoadLevel(item);
        public static GlobalEffect NewSetUIFilter(DomainTypes.UIFilter item) => new SetUIFilter(item);
        public static GlobalEffect NewSetCameraRelative(Vec item) => new SetCameraRelative(item);

        /// <summary>
        /// Like every data case, Notify keeps its payload in a read-only field set by the
        /// constructor and exposes it through Item.
        /// </summary>
        [Serializable]
        public class Notify : GlobalEffect
        {
            /// <summary>
            /// The field is internal and has a public read-only accessor, so outside code can read
            /// the payload but not replace it.
            /// </summary>
            internal readonly DomainTypes.Notification item;
            internal Notify(DomainTypes.Notification item) : base(Tags.Notify) { this.item = item; }
            public DomainTypes.Notification Item => item;
        }

        [Serializable]
        public class LerpCamera : GlobalEffect
        {
            internal readonly Vec item;
            internal LerpCamera(Vec item) : base(Tags.LerpCamera) { this.item = item; }
            public Vec Item => item;
        }

        [Serializable]
        public class PushUIState : GlobalEffect
        {
            internal readonly FSharpList<UI.DomainTypes.Element<GlobalEffect>> item;
            internal PushUIState(FSharpList<UI.DomainTypes.Element<GlobalEffect>> item) : base(Tags.PushUIState) { this.item = item; }
            public FSharpList<UI.DomainTypes.Element<GlobalEffect>> Item => item;
        }

        [Serializable]
        public class SwapUIState : GlobalEffect
        {
            internal readonly FSharpList<UI.DomainTypes.Element<GlobalEffect>> item;
            internal SwapUIState(FSharpList<UI.DomainTypes.Element<GlobalEffect>> item) : base(Tags.SwapUIState) { this.item = item; }
            public FSharpList<UI.DomainTypes.Element<GlobalEffect>> Item => item;
        }

        /// <summary>
        /// Victory and LoadLevel both carry a string; only the tag tells them apart.
        /// </summary>
        [Serializable]
        public class Victory : GlobalEffect
        {
            internal readonly string item;
            internal Victory(string item) : base(Tags.Victory) { this.item = item; }
            public string Item => item;
        }

        [Serializable]
        public class LoadLevel : GlobalEffect
        {
            internal readonly string item;
            internal LoadLevel(string item) : base(Tags.LoadLevel) { this.item = item; }
            public string Item => item;
        }

        /// <summary>
        /// SetUIFilter carries a UI filter value, and its tag is 11.
        /// </summary>
        [Serializable]
        public class SetUIFilter : GlobalEffect
        {
            internal readonly DomainTypes.UIFilter item;
            internal SetUIFilter(DomainTypes.UIFilter item) : base(Tags.SetUIFilter) { this.item = item; }
            public DomainTypes.UIFilter Item => item;
        }

        /// <summary>
        /// SetCameraRelative and LerpCamera both carry a vector; only the tag tells them apart.
        /// </summary>
        [Serializable]
        public class SetCameraRelative : GlobalEffect
        {
            internal readonly Vec item;
            internal SetCameraRelative(Vec item) : base(Tags.SetCameraRelative) { this.item = item; }
            public Vec Item => item;
        }
    }
}
