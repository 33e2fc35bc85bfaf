using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Telnobex
{
  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
  [global::System.Serializable]
  public partial class UIStack
  {
    internal Stack<FSharpList<UI.DomainTypes.Element<GlobalEffect>>> stack;
    internal UI.Root<GlobalEffect> root;
    /// <summary>
    /// Replaces the top of the stack: the current state is popped if there is one, so on an empty
    /// stack this just pushes.
    /// </summary>
    public void Set (FSharpList<UI.DomainTypes.Element<GlobalEffect>> state)
    {
      var @this = this;
      stack.TryPop(out FSharpList<UI.DomainTypes.Element<GlobalEffect>> _);
      stack.Push(state);
      // This is reported as a Push even though the top was replaced.
      @this.update(UI.DomainTypes.Transition.Push);
    }

    public FSharpFunc<Presentation.Renderer, FSharpFunc<Common.DomainTypes.VecI, Microsoft.FSharp.Core.Unit>> Render
    {
      // The renderer holds the root as it is at the time of this read.
      get
      {
        var currentRoot = root;
        return new global::App.Spawning.GameSetup.RootRenderer(currentRoot);
      }
    }


    /// <summary>
    /// Gives the top state without removing it, or an empty list when the stack is empty.
    /// </summary>
    internal FSharpList<UI.DomainTypes.Element<GlobalEffect>> CurrentState()
    {
      if (stack.TryPeek(out FSharpList<UI.DomainTypes.Element<GlobalEffect>> result))
      {
        return result;
      }
      return FSharpList<UI.DomainTypes.Element<GlobalEffect>>.Empty;
    }
  }
  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
  [global::System.Serializable]
  public class Game : global::System.IDisposable
  {
    internal global::Microsoft.Xna.Framework.GraphicsDeviceManager graphicsManager;
    internal global::Microsoft.Xna.Framework.Game game;
    internal global::Telnobex.Common.DomainTypes.VecI lastClientSize;
    internal global::Telnobex.Common.Console<GlobalEffect> console;
    internal global::Telnobex.Presentation.DomainTypes.IResourceManager resourceManager;
    internal global::Microsoft.Xna.Framework.Graphics.GraphicsDevice graphicsDevice;
    internal global::Telnobex.Presentation.Renderer renderer;
    internal global::Telnobex.Common.DomainTypes.IRandom random;
    internal global::Telnobex.UIStack ui;
    internal global::Telnobex.World world;
    internal bool paused;
    internal global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Presentation.DomainTypes.IResourceManager, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Common.DomainTypes.IRandom, global::Telnobex.World>> currentWorldFactory;
    internal double gameSpeed;
    internal global::Telnobex.UI.InputProcessor inputProcessor;
    internal global::Telnobex.Telemetry.DomainTypes.StatCounter statCounter;
    internal global::Microsoft.FSharp.Core.FSharpFunc<int, global::Microsoft.FSharp.Core.FSharpFunc<DomainTypes.Selection, global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>>> getAbilities;
    internal DomainTypes.ITime time;
    internal global::Telnobex.UI.DomainTypes.Notifications notifications;
    internal global::Microsoft.FSharp.Core.FSharpOption<global::Telnobex.Presentation.DomainTypes.TweenedVec> cameraPos;
    internal DomainTypes.UIFilter uiFilter;
    /// <summary>
    /// Order matters: clear, optional pause overlay, world, stats, input overlay, UI, then End
    /// flushes everything queued.
    /// </summary>
    public void Draw (global::Microsoft.Xna.Framework.GameTime _gameTime)
    {
      var @this = this;
      var resolution_ = @this.resolution();
      var game_ = this;
      var counter = statCounter;
      // The stat counter is stepped with wall-clock time once per drawn frame.
      game_.statCounter = global::Telnobex.Telemetry.StatCounter.update(System.DateTime.Now, counter);
      graphicsDevice.Clear(global::Telnobex.Presentation.Color.background);
      if (paused)
      {
        global::Telnobex.Presentation.Renderer overlayRenderer = renderer;
        global::Telnobex.Presentation.ReusableList<global::Telnobex.Presentation.DomainTypes.Sprite> sprites = overlayRenderer.sprites;
        global::Telnobex.Presentation.DomainTypes.SpriteTarget target = global::Telnobex.Presentation.DomainTypes.SpriteTarget.NewScreen(new global::System.ValueTuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI>(resolution_ / 2, resolution_));
        double rotation = 0d;
        // Overlay darkness follows the game speed: speed 0.25 gives fade 0.6, so a channel of 255
        // becomes 153; at speed 1 the overlay is fully transparent.
        double fade = 0.8 * (1d - gameSpeed);
        Microsoft.Xna.Framework.Color baseColor = global::Telnobex.Presentation.Color.Solarized.Base03;
        byte red = baseColor.R;
        byte green = baseColor.G;
        byte blue = baseColor.B;
        byte alpha = baseColor.A;
        // The overlay is a screen-sized white square centered at half the resolution, tinted and
        // drawn at depth 0.9.
        sprites.Add(new global::Telnobex.Presentation.DomainTypes.Sprite(target, rotation, new Microsoft.Xna.Framework.Color((byte)((uint)red * fade), (byte)((uint)green * fade), (byte)((uint)blue * fade), (byte)((uint)alpha * fade)), 0.9f, global::Telnobex.Presentation.DomainTypes.SpriteImage.WhiteSquare));
      }
      var currentWorld = world;
      currentWorld.Render(renderer, resolution_);
      var renderedCounter = statCounter;
      global::Telnobex.Telemetry.StatCounter.render(renderer, currentWorld.Settings, renderedCounter);
      var processor = inputProcessor;
      processor.Render(renderer, currentWorld.Settings);
      FSharpFunc<global::Telnobex.Presentation.Renderer, global::Telnobex.Common.DomainTypes.VecI>.InvokeFast<Microsoft.FSharp.Core.Unit>(ui.Render, renderer, resolution_);
      renderer.End();
    }
    void global::System.IDisposable.Dispose ()
    {
      ((global::System.IDisposable)renderer).Dispose();
    }
    /// <summary>
    /// Sets the back buffer size and applies it right away.
    /// </summary>
    internal void setResolution (global::Telnobex.Common.DomainTypes.VecI resolution)
    {
      graphicsManager.PreferredBackBufferWidth = resolution.buh;
      graphicsManager.PreferredBackBufferHeight = resolution.bui;
      graphicsManager.ApplyChanges();
    }
    /// <summary>
    /// Reads the current viewport size, so the value follows fullscreen and window changes.
    /// </summary>
    internal global::Telnobex.Common.DomainTypes.VecI resolution ()
    {
      return new global::Telnobex.Common.DomainTypes.VecI(graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height);
    }
    /// <summary>
    /// Handles one global effect by changing game state; tags not listed are ignored.
    /// </summary>
    internal void globalReducer (GlobalEffect action)
    {
      var game = this;

      switch (action.Tag)
      {
      case GlobalEffect.Tags.Quit:
          {
            // Exits the process at once with code 0; nothing after it runs.
            System.Environment.Exit(default(int));
          }
          break;
      case GlobalEffect.Tags.Notify:
          {
            var notify = (GlobalEffect.Notify)action;
            DomainTypes.Notification notification = notify.item;
            notifications = global::Telnobex.UI.Notifications.add(time, notification, notifications);
          }
          break;
      case GlobalEffect.Tags.LerpCamera:
          {
            var lerpCamera = (GlobalEffect.LerpCamera)action;
            global::Telnobex.Geometry.DomainTypes.Vec pos = lerpCamera.item;
          
            // Starts a 0.5 tween from the camera's current offset to the target; the tween value
            // is kept in cameraPos.
            game.cameraPos = FSharpOption<global::Telnobex.Presentation.DomainTypes.TweenedVec>.Some(global::Telnobex.Presentation.TweenedVec.init(0.5, world.HumanPlayer.self.bam.viewOffset, pos));
          }
          break;
      case GlobalEffect.Tags.PushUIState:
          {
            var pushUIState = (GlobalEffect.PushUIState)action;
            FSharpList<global::Telnobex.UI.DomainTypes.Element<GlobalEffect>> uis = pushUIState.item;
            ui.stack.Push(uis);
            ui.update(global::Telnobex.UI.DomainTypes.Transition.Push);
          }
          break;
      case GlobalEffect.Tags.PopUIState:
          {
            var stack = ui;
            // Pop throws InvalidOperationException if the UI stack is empty.
            var _ = stack.stack.Pop();
            stack.update(global::Telnobex.UI.DomainTypes.Transition.Pop);
          }
          break;
      case GlobalEffect.Tags.ExitUIState:
          {
            // Leaving a UI state also unpauses the game, unlike a plain pop.
            paused = false;
            var stack = ui;
            var _ = stack.stack.Pop();
            stack.update(global::Telnobex.UI.DomainTypes.Transition.Pop);
          }
          break;
      case GlobalEffect.Tags.SwapUIState:
          {
            var swapUIState = (GlobalEffect.SwapUIState)action;
            FSharpList<global::Telnobex.UI.DomainTypes.Element<GlobalEffect>> uis = swapUIState.item;
            ui.Set(uis);
          }
          break;
      case GlobalEffect.Tags.Victory:
          {
            var victory = (GlobalEffect.Victory)action;
            string levelName = victory.item;
          
            // The game is paused before the result screen replaces the top UI state.
            paused = true;
            ui.Set(Menu.victory(resourceManager, levelName));
          }
          break;
      case GlobalEffect.Tags.Defeat:
          {
            paused = true;
            ui.Set(Menu.defeat);
          }
          break;
      case GlobalEffect.Tags.LoadLevel:
          {
            var loadLevel = (GlobalEffect.LoadLevel)action;
            string levelName = loadLevel.item;
          
            // An unknown level name throws KeyNotFoundException; the factory is kept so
            // OpenMainMenu can rebuild the same level.
            currentWorldFactory = Levels.worldFactories[levelName];
            world = FSharpFunc<global::Telnobex.Presentation.DomainTypes.IResourceManager, global::Telnobex.Common.DomainTypes.IRandom>.InvokeFast(currentWorldFactory, resourceManager, random);
            paused = false;
            // A new world also resets the UI filter to its default.
            uiFilter = Internal.defaultUIFilter;
          }
          break;
      case GlobalEffect.Tags.OpenMainMenu:
          {
            paused = false;
            // Rebuilds a fresh world from the last level factory, dropping all progress in the
            // current one.
            world = FSharpFunc<global::Telnobex.Presentation.DomainTypes.IResourceManager, global::Telnobex.Common.DomainTypes.IRandom>.InvokeFast(currentWorldFactory, resourceManager, random);
            uiFilter = Internal.defaultUIFilter;
          }
          break;
      case GlobalEffect.Tags.SetUIFilter:
          {
            var setUIFilter = (GlobalEffect.SetUIFilter)action;
            uiFilter = setUIFilter.item;
          }
          break;
      case GlobalEffect.Tags.SetCameraRelative:
          {
            var setCameraRelative = (GlobalEffect.SetCameraRelative)action;
            global::Telnobex.Geometry.DomainTypes.Vec p = setCameraRelative.item;
          
            var player = world.HumanPlayer;
            var cameraOwner = world.HumanPlayer;
            // The relative point is scaled component by component by the map size; the three scale
            // values are carried over unchanged.
            player.Camera = new global::Telnobex.Presentation.DomainTypes.Camera(global::Telnobex.Geometry.Vec.cMul(p, global::Telnobex.Environment.WorldMap.size.Invoke(world.Map)), cameraOwner.self.bam.viewScale, cameraOwner.self.bam.viewTargetScale, cameraOwner.self.bam.viewOldScale);
          }
          break;
      case GlobalEffect.Tags.TogglePause:
          {
            // Pauses and pushes the pause menu on top, keeping the UI state below it for when it
            // is popped.
            paused = true;
            var pauseMenu = ui;
            var pause = Menu.pause(resourceManager);
            pauseMenu.stack.Push(pause);
            pauseMenu.update(global::Telnobex.UI.DomainTypes.Transition.Push);
          }
          break;
      case GlobalEffect.Tags.FlipShowGrid:
          {
            global::Telnobex.World world_ = world;
            global::Telnobex.Common.DomainTypes.Settings settings = world.Settings;
            // Settings are replaced as a whole; only the third field is inverted.
            world_.Settings = new global::Telnobex.Common.DomainTypes.Settings(
              settings.bua, 
              settings.bub, 
              !world.Settings.buc, 
              settings.bud, 
              settings.bue);
          }
          break;
      case GlobalEffect.Tags.FlipShowUnitDebugInfo:
          {
            global::Telnobex.World world_ = world;
            global::Telnobex.Common.DomainTypes.Settings settings = world.Settings;
            // Only the fourth field is inverted; the others are copied.
            world_.Settings = new global::Telnobex.Common.DomainTypes.Settings(
              settings.bua, 
              settings.bub, 
              settings.buc, 
              !world.Settings.bud, 
              settings.bue);
          }
          break;
      case GlobalEffect.Tags.FlipShowConsole:
          {
            global::Telnobex.World world_ = world;
            global::Telnobex.Common.DomainTypes.Settings settings = world.Settings;
            world_.Settings = new global::Telnobex.Common.DomainTypes.Settings(
              settings.bua, 
              settings.bub, 
              settings.buc, 
              settings.bud, 
              !world.Settings.bue);
            // The console follows the new value of the fifth field.
            console.Visible = world.Settings.bue;
          }
          break;
      case GlobalEffect.Tags.ToggleFullscreen:
          {
            // The window size is saved only while still windowed, so it holds the size from before
            // fullscreen.
            if (!graphicsManager.IsFullScreen)
            {
              lastClientSize = Internal.clientSize(this.game);
            }
            graphicsManager.ToggleFullScreen();
            // After leaving fullscreen, the saved window size is applied again.
            if (!graphicsManager.IsFullScreen)
            {
              game.setResolution(lastClientSize);
            }
          }
          break;
      default:
          {
          }
          break;
      }
    }
  }

}
