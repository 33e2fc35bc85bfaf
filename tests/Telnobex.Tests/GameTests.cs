/*
 * Drives the whole program through Program.MonoGame one RunOneFrame at a time. It checks what the
 * command line, the console and Alt+Enter do to the game's state. Each test starts its own program
 * and disposes it at the end.
 */
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Input;
using Xunit;
using ButtonModifier = Telnobex.UI.DomainTypes.ButtonModifier;
using ButtonPress = Telnobex.UI.DomainTypes.ButtonPress;
using Event = Telnobex.UI.DomainTypes.Event;
using IUnit = Telnobex.DomainTypes.IUnit;
using Team = Telnobex.DomainTypes.Team;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Tests
{
    /// <summary>The program as Main starts it, one frame at a time (a window: run under xvfb-run).</summary>
    [Collection("MonoGame")]
    public class GameTests
    {
        /// <summary>
        /// argv is set before the first frame, since the tests expect the level or menu chosen by
        /// it to be in place once that frame has run.
        /// </summary>
        static Program.MonoGame Start(params string[] args)
        {
            var monoGame = new Program.MonoGame();
            monoGame.argv = ListModule.OfArray(args);
            monoGame.RunOneFrame();
            return monoGame;
        }

        [Theory]
        [InlineData("test-corner")]
        [InlineData("square-cave")]
        [InlineData("line-of-fire")]
        [InlineData("line-of-wraith")]
        [InlineData("tutorial")]
        public void A_level_name_as_first_argument_loads_that_level(string level)
        {
            using var monoGame = Start(level);
            var game = monoGame.game;
            Assert.False(game.paused);
            // Same checks that this is the factory object from the level table itself, not an
            // equal copy.
            Assert.Same(Levels.worldFactories[level], game.currentWorldFactory);
            Assert.NotEmpty(game.world.Units);
        }

        [Fact]
        public void No_argument_shows_the_startup_menu_over_an_empty_paused_world()
        {
            using var monoGame = Start();
            var game = monoGame.game;
            Assert.True(game.paused);
            Assert.Empty(game.world.Units);
            // Compared by structure, since Menu.startup is called here afresh.
            Assert.True(UI.Element.structurallyEquivalent(game.ui.CurrentState(), Menu.startup(game.resourceManager)));
            Assert.Same(Levels.worldFactories["square-cave"], game.currentWorldFactory);
        }

        static GlobalEffect Parsed(string line)
        {
            var result = Internal.parseConsoleCommand(line);
            // On a parse error the assertion shows the error text.
            Assert.True(result.IsOk, result.ErrorValue);
            return result.ResultValue;
        }

        [Fact]
        public void Console_commands_parse_into_global_effects()
        {
            // Assert.Same works for union cases without data, which F# keeps as single shared
            // instances.
            Assert.Same(GlobalEffect.OpenMainMenu, Parsed("reset"));
            var load = Assert.IsType<GlobalEffect.LoadLevel>(Parsed("level square-cave"));
            Assert.Equal("square-cave", load.item);
            Assert.Same(GlobalEffect.ToggleFog, Parsed("fog toggle"));
            Assert.Same(GlobalEffect.FlipShowGrid, Parsed("grid toggle"));
            Assert.Same(GlobalEffect.FlipShowUnitDebugInfo, Parsed("logging toggle"));
            Assert.Same(GlobalEffect.Quit, Parsed("exit"));

            var bad = Internal.parseConsoleCommand("load nowhere");
            Assert.True(bad.IsError);
            // An unknown command is an error whose text names every level in the table.
            Assert.All(MapModule.ToSeq(Levels.worldFactories), level => Assert.Contains(level.Item1, bad.ErrorValue));
        }

        [Fact]
        public void Alt_Enter_toggles_fullscreen_and_back_to_the_window_size()
        {
            using var monoGame = Start("line-of-fire");
            var game = monoGame.game;
            // The window's size is read before any toggle, so it can be compared after switching
            // back.
            var windowSize = Internal.clientSize(monoGame);
            var altEnter = Event.NewButtonDown(ButtonPress.NewKey(Keys.Enter), SetModule.Singleton(ButtonModifier.Alt), new VecI(0, 0));
            void Press()
            {
                // Goes the way input does: globalActions turns the event into effects, and the
                // game's globalReducer applies each one.
                foreach (var effect in Internal.globalActions(ListModule.Singleton(altEnter))) game.globalReducer(effect);
            }

            Press();
            Assert.True(game.graphicsManager.IsFullScreen);
            Press();
            Assert.False(game.graphicsManager.IsFullScreen);
            Assert.Equal(windowSize.x, game.graphicsManager.PreferredBackBufferWidth);
            Assert.Equal(windowSize.y, game.graphicsManager.PreferredBackBufferHeight);
        }

        [Fact]
        public void A_defeat_pushes_the_defeat_screen_and_reset_rebuilds_the_level()
        {
            using var monoGame = Start("line-of-fire");
            var game = monoGame.game;
            var lost = game.world;
            // With every friendly unit removed, the next frame pauses the game and shows the
            // defeat screen.
            lost.units = ListModule.Filter(FuncConvert.FromFunc<IUnit, bool>(u => !u.Team.Equals(Team.Friendly)), lost.units);
            monoGame.RunOneFrame();
            Assert.True(game.paused);
            Assert.Same(Menu.defeat, game.ui.CurrentState());

            // The reset goes through the console queue and is acted on in the next frame, which
            // builds a new world that has friendly units again.
            game.console.enqueue(Parsed("reset"));
            monoGame.RunOneFrame();
            Assert.False(game.paused);
            Assert.NotSame(lost, game.world);
            Assert.Contains(game.world.Units, u => u.Team.Equals(Team.Friendly));
            Assert.NotSame(Menu.defeat, game.ui.CurrentState());
        }
    }
}
