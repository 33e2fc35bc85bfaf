using System;
using Microsoft.Xna.Framework;
using Microsoft.FSharp.Collections;

public static class Program
{
    public static void Main(string[] args)
    {
        using var monoGame = new MonoGame();
        monoGame.argv = ListModule.OfArray(args);
        monoGame.Run();
    }

    [Serializable]
    public class MonoGame : Microsoft.Xna.Framework.Game
    {
        internal FSharpList<string> argv;
        internal GraphicsDeviceManager gdm;
        internal Telnobex.Game game;

        public MonoGame()
        {
            argv = FSharpList<string>.Empty; // Main sets the command line arguments before Run
            // MonoGame requires the GraphicsDeviceManager to exist before Initialize runs, so it
            // is created here.
            gdm = new GraphicsDeviceManager(this);
        }

        protected override void Initialize()
        {
            // The graphics device exists only from here on, so the one Telnobex.Game is built
            // here, with the arguments Main has set.
            base.Initialize();
            game = new Telnobex.Game(this, gdm, argv);
        }

        protected override void Update(GameTime gameTime) => game.Update(gameTime);
        protected override void Draw(GameTime gameTime) => game.Draw(gameTime);
    }
}
