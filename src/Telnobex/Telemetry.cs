using System;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Graphics;
using XnaColor = Microsoft.Xna.Framework.Color;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Telemetry
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class DomainTypes
    {
        /// <summary>
        /// Frames counted since the start of the current second, and the rate of the last one.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class StatCounter
        {
            internal readonly SpriteFont font;
            internal readonly DateTime since;
            internal readonly int frames;
            internal readonly double fps;

            public StatCounter(SpriteFont font, DateTime since, int frames, double fps)
            {
                this.font = font;
                this.since = since;
                this.frames = frames;
                this.fps = fps;
            }
        }
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class StatCounter
    {
        /// <summary>
        /// Counts one frame; once a second has passed, the rate is the frames over the time taken.
        /// </summary>
        public static DomainTypes.StatCounter update(DateTime now, DomainTypes.StatCounter @this)
        {
            double elapsed = (now - @this.since).TotalSeconds;
            if (elapsed >= 1d)
            {
                return new DomainTypes.StatCounter(@this.font, now, 0, (@this.frames + 1) / elapsed);
            }
            return new DomainTypes.StatCounter(@this.font, @this.since, @this.frames + 1, @this.fps);
        }

        /// <summary>
        /// Frames per second in the top left corner, in debug mode only.
        /// </summary>
        public static void render(Presentation.Renderer renderer, Common.DomainTypes.Settings settings, DomainTypes.StatCounter @this)
        {
            if (settings.debugMode)
            {
                renderer.Draw(new Presentation.DomainTypes.Text($"FPS: {Math.Round(@this.fps)}", Presentation.DomainTypes.SpriteTarget.NewScreen((new VecI(60, 15), new VecI(100, 20))), @this.font, XnaColor.AntiqueWhite, 1f, 0.125f));
            }
        }
    }
}
