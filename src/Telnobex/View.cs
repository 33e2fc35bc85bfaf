/*
 * Runs the game shell. Game owns the graphics device, resources, the current World, a UIStack of
 * screens, and camera and notification state, and the host calls its Update and Draw once per
 * frame. Update drains console commands and turns mouse and keyboard state into UI responses. It
 * routes each response through respond and passes GlobalEffects to globalReducer, where pausing,
 * level changes, UI stack moves, settings and window mode are handled. The world is then stepped
 * with the frame's ability commands, and the effects it returns are handed to
 * GlobalEffectDispatcher. UIStack keeps screens as a stack of element lists, and after every
 * change the top list is handed to one shared UI root.
 */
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
    /// <summary>
    /// Screens, newest on top; each entry is the whole element list of one screen, and only the top
    /// one is passed to root.
    /// </summary>
    internal Stack<FSharpList<UI.DomainTypes.Element<GlobalEffect>>> stack;
    /// <summary>
    /// The one UI root shared by every screen. Stack changes re-set it rather than replace it, and
    /// Game reads its Aiming and calls HandleAll and Update on it directly.
    /// </summary>
    internal UI.Root<GlobalEffect> root;
    public UIStack (global::Telnobex.Presentation.DomainTypes.IResourceManager rm)
    {
      stack = new Stack<FSharpList<UI.DomainTypes.Element<GlobalEffect>>>();
      root = new UI.Root<GlobalEffect>(rm);
    }
    /// <summary>
    /// The root takes the state now on top, entering it by the transition.
    /// </summary>
    internal void update (UI.DomainTypes.Transition transition)
    {
      // Must follow every push, pop or replace of stack so the root shows the new top; with an
      // empty stack the root gets an empty element list.
      root.Set(transition, CurrentState());
    }
    /// <summary>
    /// Replaces the top screen with state, or simply pushes it when the stack is empty, so Set
    /// never deepens the stack. Game calls it every unpaused frame with the rebuilt gameplay menu,
    /// and for victory, defeat and SwapUIState.
    /// </summary>
    public void Set (FSharpList<UI.DomainTypes.Element<GlobalEffect>> state)
    {
      var @this = this;
      // TryPop rather than Pop, so an empty stack is not an error and state becomes the only
      // entry.
      stack.TryPop(out FSharpList<UI.DomainTypes.Element<GlobalEffect>> _);
      stack.Push(state);
      @this.update(UI.DomainTypes.Transition.Push);
    }

    /// <summary>
    /// A curried function of renderer and screen size that draws the root; Game.Draw invokes it
    /// with both arguments at once, after the world and the HUD.
    /// </summary>
    public FSharpFunc<Presentation.Renderer, FSharpFunc<Common.DomainTypes.VecI, Microsoft.FSharp.Core.Unit>> Render
    {
      get
      {
        // The root is captured when the getter runs, so the returned function draws whatever root
        // the field held at that moment.
        var currentRoot = root;
        return new global::App.Spawning.GameSetup.RootRenderer(currentRoot);
      }
    }


    /// <summary>
    /// The top of the stack without removing it, or the empty F# list when nothing has been pushed.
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
  /// <summary>
  /// Owns every per-session object and the host-driven frame loop. Update changes game state, while
  /// Draw only refreshes the stat counter and queues sprites on the renderer.
  /// </summary>
  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
  [global::System.Serializable]
  public class Game : global::System.IDisposable
  {
    internal global::Microsoft.Xna.Framework.GraphicsDeviceManager graphicsManager;
    internal global::Microsoft.Xna.Framework.Game game;
    /// <summary>
    /// Window client size, remembered just before entering fullscreen so ToggleFullscreen can
    /// restore it on the way back; it is also taken once at construction.
    /// </summary>
    internal global::Telnobex.Common.DomainTypes.VecI lastClientSize;
    internal global::Telnobex.Common.Console<GlobalEffect> console;
    internal global::Telnobex.Presentation.DomainTypes.IResourceManager resourceManager;
    internal global::Microsoft.Xna.Framework.Graphics.GraphicsDevice graphicsDevice;
    internal global::Telnobex.Presentation.Renderer renderer;
    internal global::Telnobex.Common.DomainTypes.IRandom random;
    internal global::Telnobex.UIStack ui;
    internal global::Telnobex.World world;
    /// <summary>
    /// True while a pause, victory or defeat screen is up. It stops the per-frame rebuild of the
    /// gameplay menu and drives gameSpeed down to 0.
    /// </summary>
    internal bool paused;
    /// <summary>
    /// Factory of the current level, kept so OpenMainMenu can build a fresh copy of the same world;
    /// LoadLevel replaces it.
    /// </summary>
    internal global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Presentation.DomainTypes.IResourceManager, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Common.DomainTypes.IRandom, global::Telnobex.World>> currentWorldFactory;
    /// <summary>
    /// 1 while running. While paused it falls from its last value toward 0, and it scales both the
    /// world's dt and the pause overlay's opacity.
    /// </summary>
    internal double gameSpeed;
    internal global::Telnobex.UI.InputProcessor inputProcessor;
    internal global::Telnobex.Telemetry.DomainTypes.StatCounter statCounter;
    internal global::Microsoft.FSharp.Core.FSharpFunc<int, global::Microsoft.FSharp.Core.FSharpFunc<DomainTypes.Selection, global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.AbilityInfo>>> getAbilities;
    internal DomainTypes.ITime time;
    internal global::Telnobex.UI.DomainTypes.Notifications notifications;
    /// <summary>
    /// The active camera glide, or None. LerpCamera sets it, and Update advances it, applies it and
    /// clears it.
    /// </summary>
    internal global::Microsoft.FSharp.Core.FSharpOption<global::Telnobex.Presentation.DomainTypes.TweenedVec> cameraPos;
    internal DomainTypes.UIFilter uiFilter;
    /// <summary>
    /// GraphicsDevice is read immediately, so the host game must already have its device; argv's
    /// first element may name a level to load.
    /// </summary>
    public Game (global::Microsoft.Xna.Framework.Game game, global::Microsoft.Xna.Framework.GraphicsDeviceManager gdm, FSharpList<string> argv)
    {
      this.game = game;
      graphicsManager = gdm;
      graphicsDevice = game.GraphicsDevice;
      game.IsMouseVisible = true;
      game.Window.AllowUserResizing = true;
      lastClientSize = Internal.clientSize(game);
      resourceManager = new global::Telnobex.Presentation.ResourceManager(graphicsDevice);
      random = new global::Telnobex.Common.Random(new System.Random());
      time = new global::App.Spawning.GameSetup.SystemClock();
      renderer = new global::Telnobex.Presentation.Renderer(graphicsDevice);
      ui = new UIStack(resourceManager);
      inputProcessor = new global::Telnobex.UI.InputProcessor();
      statCounter = new global::Telnobex.Telemetry.DomainTypes.StatCounter(resourceManager.Font("Glass Gauge"), time.Now, 0, 0d);
      getAbilities = global::Telnobex.Unit.Selection.primaryCommandPalette(resourceManager);
      notifications = new global::Telnobex.UI.DomainTypes.Notifications(time.Now, FSharpList<System.Tuple<System.DateTime, int, DomainTypes.Notification>>.Empty);
      cameraPos = null;
      uiFilter = Internal.defaultUIFilter;
      console = new global::Telnobex.Common.Console<GlobalEffect>(new global::App.Spawning.GameSetup.ConsoleCommandParser());
      // Wires the window's client-size changes to a resize handler bound to this Game.
      new global::App.Spawning.GameSetup.ClientSizeSubscriber(game.Window).Invoke(new global::App.Spawning.GameSetup.EventHandlerFactory().Invoke(new global::App.Spawning.GameSetup.ResizeHandlerFactory(this)));
      // The first argument names a level; without a known one the startup menu opens over an
      // empty paused world.
      var start = new global::App.Spawning.GameSetup.FirstArgumentLevelLoader { Game = this, Arguments = argv }.Invoke(null);
      (currentWorldFactory, world, paused) = start != null ? start.Value : new global::App.Spawning.GameSetup.StartupWorldFactory { Game = this }.Invoke(null);
      // A level named on the command line starts at full speed. A paused start begins at 0, so no
      // slow-down or overlay fade plays.
      gameSpeed = paused ? 0d : 1d;
    }
    /// <summary>
    /// One frame: console commands, input through the UI, the responses dispatched, the camera
    /// glide, the world's step at the game speed, then the HUD and the notifications.
    /// </summary>
    public void Update (global::Microsoft.Xna.Framework.GameTime gameTime)
    {
      // Frame time in seconds, e.g. about 0.0167 at 60 frames a second. It drives UI animation,
      // panning, the camera glide, the pause slow-down and the world step.
      double dt = gameTime.ElapsedGameTime.TotalSeconds;
      var resolution_ = resolution();
      // Every queued console command is reduced before input is read; tryDequeue yields None
      // (null) once the queue is empty.
      for (var command = global::App.Spawning.BetterConsole.tryDequeue(console, null); command != null; command = global::App.Spawning.BetterConsole.tryDequeue(console, null))
      {
        globalReducer(command.Value);
      }
      // The input processor gets mouse, keyboard and clock once per frame. The events are turned
      // into a list so the global-action filter and the UI root both read the same events.
      var events = global::Microsoft.FSharp.Collections.SeqModule.ToList(inputProcessor.Update(global::Microsoft.Xna.Framework.Input.Mouse.GetState(), global::Microsoft.Xna.Framework.Input.Keyboard.GetState(), time.Now));
      // The node responses are lazy and change the aiming state as they are read, so they are
      // read once, after the global keys.
      var responses = global::Microsoft.FSharp.Collections.SeqModule.ToList(global::Microsoft.FSharp.Collections.SeqModule.Append(global::Microsoft.FSharp.Collections.ListModule.Map(new global::App.Spawning.GameSetup.GlobalActionResponder(), Internal.globalActions(events)), ui.root.HandleAll(events, resolution_)));
      // The root advances only after the responses have been forced, so this frame's input is
      // matched against the layout from before this step.
      ui.root.Update(dt);
      // Ability orders gathered from this frame's responses, already in world coordinates; they
      // reach the world together as one list.
      var commands = new List<System.Tuple<global::Telnobex.Common.DomainTypes.AbilityScheduling, global::Telnobex.Common.DomainTypes.Ability, global::Telnobex.Geometry.DomainTypes.Vec>>();
      foreach (var response in responses)
      {
        respond(response, resolution_, dt, commands);
      }
      // The tween is stepped by dt and applied to the camera before the completeness filter.
      // Because of this order, the step that finishes a glide still reaches the camera before
      // cameraPos goes back to None.
      cameraPos = OptionModule.Map(new global::App.Spawning.GameSetup.TweenStepper(dt), cameraPos);
      new global::App.Spawning.GameSetup.OptionalTweenIterator(new global::App.Spawning.GameSetup.CameraTweenApplier(this)).Invoke(cameraPos);
      cameraPos = OptionModule.Filter(new global::App.Spawning.GameSetup.IncompleteTweenPredicate(), cameraPos);
      // Paused, the game slows to a stop over half a second; the world stands still at speed 0.
      gameSpeed = paused ? System.Math.Max(0d, gameSpeed - 2d * dt) : 1d;
      // At speed 0 the world is not stepped at all, so this frame's commands are dropped and no
      // world effects appear. Example: pausing at 60 frames a second lowers speed by 1/30 each
      // frame, so it reaches 0 after 30 frames.
      if (gameSpeed > 0d)
      {
        global::Microsoft.FSharp.Collections.ListModule.Iterate(new global::App.Spawning.GameSetup.GlobalEffectDispatcher(this), world.Update(dt * gameSpeed, random, global::Microsoft.FSharp.Collections.ListModule.OfSeq(commands)));
      }
      if (!paused)
      {
        // While running, the top screen is rebuilt every frame from the world, filter, aim state
        // and notifications and swapped in with Set. While paused, the pause or end screen on top
        // is left as it is.
        ui.Set(Menu.gameplayMenu(world, uiFilter, ui.root.Aiming, getAbilities, notifications.entries));
      }
      // Every frame, paused or not, the notifications are re-stamped with the current time and
      // passed through clean.
      notifications = global::Telnobex.UI.Notifications.clean(new global::Telnobex.UI.DomainTypes.Notifications(time.Now, notifications.entries));
    }
    /// <summary>
    /// Takes one UI response: actions to the reducer, ability uses to this frame's commands or to
    /// aiming, selection and groups to the player, and camera moves to the camera.
    /// </summary>
    internal void respond (global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect> response, global::Telnobex.Common.DomainTypes.VecI resolution_, double dt, List<System.Tuple<global::Telnobex.Common.DomainTypes.AbilityScheduling, global::Telnobex.Common.DomainTypes.Ability, global::Telnobex.Geometry.DomainTypes.Vec>> commands)
    {
      // player and camera are read once on entry; the cases that change the camera or the player's
      // core record write through player, not through these locals.
      var player = world.HumanPlayer;
      var camera = player.self.camera;
      switch (response)
      {
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.Action action:
          globalReducer(action.item);
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.UseAbility use:
          // While aiming, the aim panel's Abort (Cancel) ends the aim and orders nothing.
          if (use.item.Item2.Tag == global::Telnobex.Common.DomainTypes.Ability.Tags.Cancel && ui.root.Aiming != null)
          {
            // Cancel aborts only while an aim is active. With no aim it falls through to the
            // branches below like any other ability.
            ui.root.Aiming = null;
          }
          else if (use.item.Item1 is global::Telnobex.UI.DomainTypes.AbilityUse.Scheduled scheduled)
          {
            // A scheduled use carries a screen point, which is turned into a world point with the
            // current camera and resolution before it joins the commands.
            commands.Add(System.Tuple.Create(scheduled.item1, use.item.Item2, global::Telnobex.Presentation.Camera.screenToWorld(scheduled.item2, resolution_, camera)));
          }
          else
          {
            // Any other use starts aiming with this ability; a later scheduled use supplies the
            // target.
            ui.root.Aiming = FSharpOption<global::Telnobex.Common.DomainTypes.Ability>.Some(use.item.Item2);
          }
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.Notify notify:
          // A UI notification is anchored at the camera's current offset and reaches the
          // notification list through the reducer.
          globalReducer(GlobalEffect.NewNotify(new DomainTypes.Notification(camera.viewOffset, notify.item.Item2, notify.item.Item1, false)));
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.ControlGroup group:
          // A control-group change produces a new core record for the player, which replaces the
          // old one.
          player.self = HumanPlayerCoreModule.updateGroups(group.item, player.self);
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.Select select:
          player.Select(world, resolution_, select.item);
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.SelectAppend select:
          player.SelectAppend(world, resolution_, select.item);
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.SelectAlike select:
          player.SelectAlike(world, resolution_, select.item);
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.SelectAppendAlike select:
          player.SelectAppendAlike(world, resolution_, select.item);
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.PanCamera pan:
          {
            // The camera moves 800 screen pixels a second toward the edge the mouse is at.
            var centre = resolution_ / 2;
            // The screen step is 800 × dt truncated to whole pixels times the pan direction, e.g.
            // dt 1/60 gives 13 pixels. Both points go through screenToWorld, so the world delta
            // follows the zoom. A dt under 1/800 s truncates to 0 and the camera does not move.
            var delta = global::Telnobex.Presentation.Camera.screenToWorld(centre + pan.item * (int)(800d * dt), resolution_, camera) - global::Telnobex.Presentation.Camera.screenToWorld(centre, resolution_, camera);
            global::App.Spawning.GameSetup.MoveCameraTo(this, camera.viewOffset + delta);
          }
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.ScrollCamera scroll:
          {
            // Each wheel step zooms by a tenth, between a quarter and four times.
            double scale = System.Math.Clamp(camera.viewScale * System.Math.Pow(1.1, System.Math.Sign(scroll.item)), 0.25, 4d);
            // The new scale becomes both the current and the target scale, and the previous
            // current scale goes into the last field. Starting from 1, steps in give 1.1 and then
            // 1.21; a wheel value of 0 gives Sign 0, so the scale stays the same.
            player.Camera = new global::Telnobex.Presentation.DomainTypes.Camera(camera.viewOffset, scale, scale, camera.viewScale);
          }
          break;
      case global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.LerpCamera lerp:
          globalReducer(GlobalEffect.NewLerpCamera(lerp.item));
          break;
      default:
          // CycleAbilityGroups carries no data, so it is matched by equality; every other
          // unmatched response is ignored.
          if (response.Equals(global::Telnobex.UI.DomainTypes.UIResponse<GlobalEffect>.CycleAbilityGroups))
          {
            player.Cycle();
          }
          break;
      }
    }
    /// <summary>
    /// Queues the pause overlay, the world, the stat counter, input feedback and the UI on the
    /// renderer, in that order; End then flushes them.
    /// </summary>
    public void Draw (global::Microsoft.Xna.Framework.GameTime _gameTime)
    {
      var @this = this;
      var resolution_ = @this.resolution();
      var game_ = this;
      var counter = statCounter;
      // The counter is updated with the wall clock, not the game clock, on every draw.
      game_.statCounter = global::Telnobex.Telemetry.StatCounter.update(System.DateTime.Now, counter);
      graphicsDevice.Clear(global::Telnobex.Presentation.Color.background);
      if (paused)
      {
        // While paused, a full-screen dark square fades in as the game slows.
        global::Telnobex.Presentation.Renderer overlayRenderer = renderer;
        global::Telnobex.Presentation.ReusableList<global::Telnobex.Presentation.DomainTypes.Sprite> sprites = overlayRenderer.sprites;
        global::Telnobex.Presentation.DomainTypes.SpriteTarget target = global::Telnobex.Presentation.DomainTypes.SpriteTarget.NewScreen(new global::System.ValueTuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI>(resolution_ / 2, resolution_));
        double rotation = 0d;
        // fade is 0 at full speed and 0.8 when stopped; for example, speed 0.5 gives 0.4. The same
        // factor scales all four channels, as premultiplied colour expects.
        double fade = 0.8 * (1d - gameSpeed);
        Microsoft.Xna.Framework.Color baseColor = global::Telnobex.Presentation.Color.Solarized.Base03;
        byte red = baseColor.R;
        byte green = baseColor.G;
        byte blue = baseColor.B;
        byte alpha = baseColor.A;
        // The target is centred on the screen and as large as the resolution, so the square covers
        // the whole view at layer 0.9.
        sprites.Add(new global::Telnobex.Presentation.DomainTypes.Sprite(target, rotation, new Microsoft.Xna.Framework.Color((byte)(red * fade), (byte)(green * fade), (byte)(blue * fade), (byte)(alpha * fade)), 0.9f, global::Telnobex.Presentation.DomainTypes.SpriteImage.WhiteSquare));
      }
      var currentWorld = world;
      currentWorld.Render(renderer, resolution_);
      var renderedCounter = statCounter;
      global::Telnobex.Telemetry.StatCounter.render(renderer, currentWorld.Settings, renderedCounter);
      var processor = inputProcessor;
      processor.Render(renderer, currentWorld.Settings);
      FSharpFunc<global::Telnobex.Presentation.Renderer, global::Telnobex.Common.DomainTypes.VecI>.InvokeFast<Microsoft.FSharp.Core.Unit>(ui.Render, renderer, resolution_);
      // Nothing queued above reaches the screen until End.
      renderer.End();
    }
    void global::System.IDisposable.Dispose ()
    {
      ((global::System.IDisposable)renderer).Dispose();
    }
    /// <summary>
    /// Sets the back buffer to the given size and applies it at once; ToggleFullscreen uses it when
    /// leaving fullscreen.
    /// </summary>
    internal void setResolution (global::Telnobex.Common.DomainTypes.VecI resolution)
    {
      graphicsManager.PreferredBackBufferWidth = resolution.x;
      graphicsManager.PreferredBackBufferHeight = resolution.y;
      graphicsManager.ApplyChanges();
    }
    /// <summary>
    /// The current viewport size in pixels, read again on every call so a resize takes effect at
    /// once.
    /// </summary>
    internal global::Telnobex.Common.DomainTypes.VecI resolution ()
    {
      return new global::Telnobex.Common.DomainTypes.VecI(graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height);
    }
    /// <summary>
    /// Applies one GlobalEffect. It is fed by console commands, UI actions, notifications and
    /// glides from respond, and the world's returned effects. Every case that changes the UI stack
    /// follows the change with update so the root shows the new top.
    /// </summary>
    internal void globalReducer (GlobalEffect action)
    {
      var game = this;

      switch (action.Tag)
      {
      case GlobalEffect.Tags.Quit:
          {
            // Ends the whole process at once with exit code 0.
            System.Environment.Exit(default(int));
          }
          break;
      case GlobalEffect.Tags.Notify:
          {
            var notify = (GlobalEffect.Notify)action;
            DomainTypes.Notification notification = notify.item;
            // add receives the clock as well as the notification; Update later prunes the list
            // with clean.
            notifications = global::Telnobex.UI.Notifications.add(time, notification, notifications);
          }
          break;
      case GlobalEffect.Tags.LerpCamera:
          {
            var lerpCamera = (GlobalEffect.LerpCamera)action;
            global::Telnobex.Geometry.DomainTypes.Vec pos = lerpCamera.item;
          
            // A half-second glide from the camera's current offset to pos; a new LerpCamera
            // replaces any glide already running.
            game.cameraPos = FSharpOption<global::Telnobex.Presentation.DomainTypes.TweenedVec>.Some(global::Telnobex.Presentation.TweenedVec.init(0.5, world.HumanPlayer.self.camera.viewOffset, pos));
          }
          break;
      case GlobalEffect.Tags.PushUIState:
          {
            var pushUIState = (GlobalEffect.PushUIState)action;
            FSharpList<global::Telnobex.UI.DomainTypes.Element<GlobalEffect>> uis = pushUIState.item;
            // Pushes a new screen above the current one, which comes back on PopUIState.
            ui.stack.Push(uis);
            ui.update(global::Telnobex.UI.DomainTypes.Transition.Push);
          }
          break;
      case GlobalEffect.Tags.PopUIState:
          {
            var stack = ui;
            // Stack.Pop throws on an empty stack, so each pop needs an earlier push or set.
            var _ = stack.stack.Pop();
            stack.update(global::Telnobex.UI.DomainTypes.Transition.Pop);
          }
          break;
      case GlobalEffect.Tags.ExitUIState:
          {
            // Like PopUIState, but also resumes play; the next Update puts gameSpeed straight back
            // to 1.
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
            // Replaces the top screen through Set, which also updates the root.
            ui.Set(uis);
          }
          break;
      case GlobalEffect.Tags.Victory:
          {
            var victory = (GlobalEffect.Victory)action;
            string levelName = victory.item;
          
            // Victory and defeat both stop play and replace the top screen with their menu instead
            // of pushing it.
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
          
            // The level name indexes Levels.worldFactories, and the factory is kept for
            // OpenMainMenu. The UI stack is not touched here.
            currentWorldFactory = Levels.worldFactories[levelName];
            world = FSharpFunc<global::Telnobex.Presentation.DomainTypes.IResourceManager, global::Telnobex.Common.DomainTypes.IRandom>.InvokeFast(currentWorldFactory, resourceManager, random);
            paused = false;
            uiFilter = Internal.defaultUIFilter;
          }
          break;
      case GlobalEffect.Tags.OpenMainMenu:
          {
            paused = false;
            // Builds a fresh world from the remembered factory and resumes play; the UI stack is
            // not changed here.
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
            // The view offset becomes p scaled by the map size through cMul; all three scale
            // fields are kept.
            player.Camera = new global::Telnobex.Presentation.DomainTypes.Camera(global::Telnobex.Geometry.Vec.cMul(p, global::Telnobex.Environment.WorldMap.size.Invoke(world.Map)), cameraOwner.self.camera.viewScale, cameraOwner.self.camera.viewTargetScale, cameraOwner.self.camera.viewOldScale);
          }
          break;
      case GlobalEffect.Tags.TogglePause:
          {
            // Always pauses and pushes the pause menu over the current screen; play resumes
            // through ExitUIState.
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
            // Settings is rebuilt with only showGrid inverted; the field order is renderPointer,
            // hideFog, showGrid, debugMode, showConsole.
            world_.Settings = new global::Telnobex.Common.DomainTypes.Settings(
              settings.renderPointer, 
              settings.hideFog, 
              !world.Settings.showGrid, 
              settings.debugMode, 
              settings.showConsole);
          }
          break;
      case GlobalEffect.Tags.FlipShowUnitDebugInfo:
          {
            global::Telnobex.World world_ = world;
            global::Telnobex.Common.DomainTypes.Settings settings = world.Settings;
            // Only debugMode is inverted.
            world_.Settings = new global::Telnobex.Common.DomainTypes.Settings(
              settings.renderPointer, 
              settings.hideFog, 
              settings.showGrid, 
              !world.Settings.debugMode, 
              settings.showConsole);
          }
          break;
      case GlobalEffect.Tags.FlipShowConsole:
          {
            global::Telnobex.World world_ = world;
            global::Telnobex.Common.DomainTypes.Settings settings = world.Settings;
            world_.Settings = new global::Telnobex.Common.DomainTypes.Settings(
              settings.renderPointer, 
              settings.hideFog, 
              settings.showGrid, 
              settings.debugMode, 
              !world.Settings.showConsole);
            // Read after the write, so the console's visibility matches the new flag.
            console.Visible = world.Settings.showConsole;
          }
          break;
      case GlobalEffect.Tags.ToggleFog:
          {
            global::Telnobex.World world_ = world;
            global::Telnobex.Common.DomainTypes.Settings settings = world.Settings;
            // Only the second field, which hides the fog, is inverted.
            world_.Settings = new global::Telnobex.Common.DomainTypes.Settings(
              settings.renderPointer, 
              !world.Settings.hideFog, 
              settings.showGrid, 
              settings.debugMode, 
              settings.showConsole);
          }
          break;
      case GlobalEffect.Tags.ToggleFullscreen:
          {
            if (!graphicsManager.IsFullScreen)
            {
              // The windowed size is captured only when going fullscreen, and restored after the
              // toggle only when leaving it.
              lastClientSize = Internal.clientSize(this.game);
            }
            graphicsManager.ToggleFullScreen();
            if (!graphicsManager.IsFullScreen)
            {
              game.setResolution(lastClientSize);
            }
          }
          break;
      // Any other tag is ignored.
      default:
          {
          }
          break;
      }
    }
  }

}
