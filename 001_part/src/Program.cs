using System;
using Microsoft.Xna.Framework;
using Microsoft.FSharp.Collections;

public static class Program
{
    [Serializable]
    public class MonoGame : Microsoft.Xna.Framework.Game
    {
        internal FSharpList<string> argv;
        internal GraphicsDeviceManager gdm;
        internal Telnobex.Game game;

        public MonoGame()
        {
            argv = FSharpList<string>.Empty; // by default, no command line arguments
            // MonoGame requires the GraphicsDeviceManager to exist before Initialize runs, so it
            // is created here.
            gdm = new GraphicsDeviceManager(this);
            game = new Telnobex.Game(this, gdm, argv);
        }

        protected override void Initialize()
        {
            // Initialize builds a fresh Telnobex.Game, replacing the constructor's instance, so
            // anything set on that earlier one is lost.
            game = new Telnobex.Game(this, gdm, argv);
        }

        protected override void Update(GameTime gameTime) => game.Update(gameTime);
        protected override void Draw(GameTime gameTime) => game.Draw(gameTime);
    }
}
