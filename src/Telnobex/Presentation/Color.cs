/*
 * Turns hex strings into MonoGame colors and gives per-channel helpers for converting, mapping,
 * fading and blending them. The Solarized palette is built once from six-digit hex strings through
 * the parser. The role properties such as background or enemy return palette entries, so a theme
 * change only touches that mapping. Blending and opacity both work channel by channel on bytes,
 * alpha included.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Globalization;
using System.Linq;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace Telnobex.Presentation {
    public static class Color {
        /// <summary>
        /// Splits the string into two-character chunks and parses each as hex, so "dc322f" gives
        /// 220, 50, 47 with alpha 255. Eight digits give an explicit alpha. Any other chunk count,
        /// including an empty string, throws, and a non-hex digit fails inside int.Parse.
        /// </summary>
        public static XnaColor color(string str) =>
            SeqModule.ChunkBySize(2, str).Select(value => int.Parse(new string(value), NumberStyles.HexNumber)).ToList() switch {
                { Count: 4 } s => new XnaColor(
                    s[0], s[1], s[2], s[3]
                ),
                { Count: 3 } s => new XnaColor(
                    s[0], s[1], s[2], 255
                ),
                _ => throw new Exception($"Invalid color: {str}")
            };

        /// <summary>
        /// Channel order in the tuple is R, G, B, A.
        /// </summary>
        public static Tuple<byte, byte, byte, byte> toTuple(XnaColor @this) => new Tuple<byte, byte, byte, byte>(
            @this.R,
            @this.G,
            @this.B,
            @this.A
        );

        /// <summary>
        /// The function is applied to alpha as well as to the colour channels.
        /// </summary>
        public static XnaColor map(FSharpFunc<byte, byte> fn, XnaColor @this) => new XnaColor(
            fn.Invoke(@this.R),
            fn.Invoke(@this.G),
            fn.Invoke(@this.B),
            fn.Invoke(@this.A)
        );

        public static XnaColor withOpacity(double alpha, XnaColor @this) {
            // Scales every channel, not just alpha, so the result is premultiplied: 0.5 on (200,
            // 100, 50, 255) gives (100, 50, 25, 127) because the byte cast truncates.
            FSharpFunc<byte, byte> fn = FSharpFunc<byte, byte>.FromConverter(value => (byte)(value * alpha));
            return new XnaColor(
                fn.Invoke(@this.R),
                fn.Invoke(@this.G),
                fn.Invoke(@this.B),
                fn.Invoke(@this.A)
            );
        }

        /// <summary>
        /// Moves value toward dest by a rounded fraction of the gap: progress 0.25 from 100 to 200
        /// gives 100 + 25 = 125. Progress 0 keeps value and progress 1 yields dest.
        /// </summary>
        internal static FSharpFunc<byte, byte> LerpChannel(double progress, byte dest) =>
            FSharpFunc<byte, byte>.FromConverter(value => (byte)(value + (int)Math.Round(progress * (dest - value))));

        /// <summary>
        /// Destination comes before source, so progress 0 returns source and 1 returns dest.
        /// </summary>
        public static XnaColor lerp(double progress, XnaColor dest, XnaColor source) {
            return new XnaColor(
                LerpChannel(progress, dest.R).Invoke(
                    source.R
                ),
                LerpChannel(progress, dest.G).Invoke(
                    source.G
                ),
                LerpChannel(progress, dest.B).Invoke(
                    source.B
                ),
                LerpChannel(progress, dest.A).Invoke(
                    source.A
                )
            );
        }

        /// <summary>
        /// Role colours read the palette on each access; the palette values themselves are created
        /// only once.
        /// </summary>
        public static XnaColor background => Solarized.Base0;
        public static XnaColor wireframe => Solarized.Cyan;
        public static XnaColor wall => Solarized.Base01;
        public static XnaColor floor => Solarized.Base0;
        public static XnaColor text => Solarized.Base3;
        public static XnaColor ally => Solarized.Base02;
        public static XnaColor enemy => Solarized.Red;
        public static XnaColor minerals => Solarized.Blue;
        public static XnaColor neutral => Solarized.Yellow;
        public static XnaColor selected => Solarized.LightGreen;
        public static XnaColor selectedPrimary => Solarized.SpringGreen;
        /// <summary>
        /// Rally point colours come from the built-in XNA colours rather than the palette.
        /// </summary>
        public static XnaColor rallyPoint => XnaColor.Cyan;
        public static XnaColor workerRallyPoint => XnaColor.MonoGameOrange;
        public static XnaColor projectile => Solarized.Orange;

        public static XnaColor barForeground => Solarized.Base2;
        public static XnaColor barBackground => Solarized.Base03;

        public static XnaColor ash => Solarized.Base00;
        public static XnaColor moreAsh => Solarized.Base1;

        /// <summary>
        /// Auto-property initialisers run once when the nested class is first used, parsing each
        /// hex string a single time.
        /// </summary>
        public static class Solarized {
            public static XnaColor Base03 { get; } = color("002b36");
            public static XnaColor Base02 { get; } = color("073642");
            public static XnaColor Base01 { get; } = color("586e75");
            public static XnaColor Base00 { get; } = color("657b83");
            public static XnaColor Base0 { get; } = color("839496");
            public static XnaColor Base1 { get; } = color("93a1a1");
            public static XnaColor Base2 { get; } = color("eee8d5");
            public static XnaColor Base3 { get; } = color("fdf6e3");

            public static XnaColor Yellow { get; } = color("b58900");
            public static XnaColor Orange { get; } = color("cb4b16");
            public static XnaColor Red { get; } = color("dc322f");
            public static XnaColor Magenta { get; } = color("d33682");
            public static XnaColor Violet { get; } = color("6c71c4");
            public static XnaColor Blue { get; } = color("268bd2");
            public static XnaColor Cyan { get; } = color("2aa198");
            public static XnaColor Green { get; } = color("859900");
            public static XnaColor SpringGreen { get; } = color("deff00");
            public static XnaColor LightGreen { get; } = color("b5cf08");
        }
    }
}
