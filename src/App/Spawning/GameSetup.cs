/*
 * Builds the F# function objects that game setup wires together: rendering the UI root, parsing
 * console commands, tracking window resizes, choosing the opening world, driving camera tweens and
 * dispatching global effects. Most closures capture the same Game instance and act on its resource
 * manager, random source, UI stack, window or camera. For the opening world,
 * FirstArgumentLevelLoader takes the first command-line argument, LevelLookup finds its factory,
 * and WorldLoader builds the world and wraps it in Some. StartupWorldFactory pushes the startup
 * menu instead. For resizes, EventHandlerFactory turns a curried callback from
 * ResizeHandlerFactory into a delegate, and ClientSizeSubscriber and ClientSizeUnsubscriber attach
 * and detach it.
 */
using FSharpPlus.Control;
using Telnobex;
using static Telnobex.Common.DomainTypes;
using static Telnobex.DomainTypes;
using static Telnobex.Geometry.DomainTypes;
using static Telnobex.Presentation.DomainTypes;
using Telnobex.UI;
using static Telnobex.UI.DomainTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Game = Telnobex.Game;
using Internal = Telnobex.Internal;

namespace App.Spawning
{
  internal static class GameSetup
  {
    /// <summary>
    /// Set once in the static constructor to a quadratic in-out easing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<double, double> EasingFunction;

    /// <summary>
    /// Default UI filter: two flags set to true, the AbilityInfoToOption mapping, and an empty list
    /// of (bool, string) entries.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly UIFilter DefaultFilter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static int DefaultCounter;

    /// <summary>
    /// Replaces the human player's camera with one centred on pos. The current camera's viewScale,
    /// viewTargetScale and viewOldScale are copied over, so moving the camera never changes zoom.
    /// </summary>
    internal static void MoveCameraTo(Game game, Vec pos)
    {
      HumanPlayer humanPlayer = game.world.HumanPlayer;
      Camera camera;
      HumanPlayer humanPlayer2 = game.world.HumanPlayer;
      // The scale values are read from the camera that the next line replaces, so the new camera
      // inherits the current zoom state.
      camera = humanPlayer2.self.camera;
      humanPlayer.Camera = new Camera(pos,camera.viewScale,camera.viewTargetScale,camera.viewOldScale);
    }

    /// <summary>
    /// Runs once, before any static member of GameSetup is first used, so both readonly fields are
    /// ready by then.
    /// </summary>
    static GameSetup()
    {
      GameSetup.EasingFunction = new Internal.QuadraticInOutEasing();
      FSharpList<Tuple<bool, string>> emptyList = FSharpList<Tuple<bool, string>>.Empty;
      GameSetup.DefaultFilter = new UIFilter(true, true, new Internal.AbilityInfoToOption(), emptyList);
    }

    [Serializable]
    internal sealed class RootRenderer : OptimizedClosures.FSharpFunc<Telnobex.Presentation.Renderer, VecI, Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Root<GlobalEffect> objectArg;

      [DebuggerNonUserCode]
      internal RootRenderer(Root<GlobalEffect> objectArg)
      {
        this.objectArg = objectArg;
      }

      /// <summary>
      /// Draws the root into renderer at the given window size. The null return is how F# unit
      /// appears to C#.
      /// </summary>
      public override Unit Invoke(Telnobex.Presentation.Renderer renderer, VecI windowSize)
      {
        this.objectArg.Render(renderer, windowSize);
        return null;
      }
    }

    [Serializable]
    internal sealed class ConsoleCommandParser : FSharpFunc<string, FSharpResult<GlobalEffect, string>>
    {
      [DebuggerNonUserCode]
      internal ConsoleCommandParser()
      {
      }

      public override FSharpResult<GlobalEffect, string> Invoke(string line)
      {
        // Yields Ok with the parsed effect, or Error with a message string when the line cannot be
        // parsed.
        return Internal.parseConsoleCommand(line);
      }
    }

    [Serializable]
    internal sealed class ClientSizeSubscriber : FSharpFunc<EventHandler<EventArgs>, Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public GameWindow eventTarget;

      [DebuggerNonUserCode]
      internal ClientSizeSubscriber(GameWindow eventTarget)
      {
        this.eventTarget = eventTarget;
      }

      /// <summary>
      /// Adds the handler to ClientSizeChanged. To detach it later, the same delegate instance must
      /// go to ClientSizeUnsubscriber.
      /// </summary>
      public override Unit Invoke(EventHandler<EventArgs> eventDelegate)
      {
        this.eventTarget.ClientSizeChanged += eventDelegate;
        return null;
      }
    }

    [Serializable]
    internal sealed class ClientSizeUnsubscriber : FSharpFunc<EventHandler<EventArgs>, Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public GameWindow eventTarget;

      [DebuggerNonUserCode]
      internal ClientSizeUnsubscriber(GameWindow eventTarget)
      {
        this.eventTarget = eventTarget;
      }

      public override Unit Invoke(EventHandler<EventArgs> eventDelegate)
      {
        // Removing succeeds only when eventDelegate equals a delegate added earlier. A delegate
        // built from a fresh EventCallbackAdapter has a different target, so it will not match.
        this.eventTarget.ClientSizeChanged -= eventDelegate;
        return null;
      }
    }

    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class EventCallbackAdapter
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback;

      public EventCallbackAdapter(FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
      {
        this.callback = callback;
      }

      /// <summary>
      /// Matches the EventHandler signature and passes sender and args to the curried callback in a
      /// single InvokeFast call.
      /// </summary>
      internal void Invoke(object delegateArg0, EventArgs delegateArg1)
      {
        FSharpFunc<object, EventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    [Serializable]
    internal sealed class EventHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, EventHandler<EventArgs>>
    {
      [DebuggerNonUserCode]
      internal EventHandlerFactory()
      {
      }

      public override EventHandler<EventArgs> Invoke(
        FSharpFunc<object, FSharpFunc<EventArgs, Unit>> callback)
      {
        // Each call wraps the callback in a new adapter, so each returned delegate is distinct.
        // Keep the returned instance if it must be unsubscribed later.
        return new EventHandler<EventArgs>(new EventCallbackAdapter(callback).Invoke);
      }
    }

    [Serializable]
    internal sealed class ResizeHandlerFactory : FSharpFunc<object, FSharpFunc<EventArgs, Unit>>
    {
      public Game Game;

      internal ResizeHandlerFactory(Game Game)
      {
        this.Game = Game;
      }

      /// <summary>
      /// The sender is ignored. Every call returns a new ResizeHandler bound to the same Game.
      /// </summary>
      public override FSharpFunc<EventArgs, Unit> Invoke(object sender)
      {
        return new ResizeHandler { Game = this.Game };
      }
    }

    [Serializable]
    internal sealed class ResizeHandler : FSharpFunc<EventArgs, Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Game Game;

      public override Unit Invoke(EventArgs args)
      {
        // Resets the resolution only when the preferred back buffer size differs from the window's
        // client bounds. For example, a 1280x720 back buffer in a window resized to 1280x800
        // differs in height, so setResolution gets the new client size. When both match, nothing
        // happens.
        int width = this.Game.graphicsManager.PreferredBackBufferWidth;
        Rectangle clientBounds = this.Game.game.Window.ClientBounds;
        if (width != clientBounds.Width
            || this.Game.graphicsManager.PreferredBackBufferHeight != this.Game.game.Window.ClientBounds.Height)
          this.Game.setResolution(Internal.clientSize(this.Game.game));
        return null;
      }
    }

    [Serializable]
    internal sealed class StartupWorldFactory : FSharpFunc<Unit, Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Game Game;

      public override Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>
      Invoke(
        Unit unitVar0)
      {
        // Pushes the startup menu onto the UI stack, then calls update with Transition.Push. The
        // push comes first so that update runs with the menu already on the stack.
        UIStack objectArg = this.Game.ui;
        var value = Menu.startup(this.Game.resourceManager);
        objectArg.stack.Push(value);
        objectArg.update(Transition.Push);
        // Returns the "square-cave" factory, a World over a 1x1 empty map built with the game's
        // random source, and the flag true. Indexing an F# Map throws KeyNotFoundException if the
        // key is absent.
        return new Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>(
          Levels.worldFactories["square-cave"],
          new World(
            this.Game.resourceManager,
            Telnobex.Environment.WorldMap.emptyFromSize(new VecI(1, 1), this.Game.random,false)), true);
      }
    }

    [Serializable]
    internal sealed class ReturnTupleMapper : FSharpFunc<Tuple<Return, FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>, FSharpFunc<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>, FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>>
    {
      [DebuggerNonUserCode]
      internal ReturnTupleMapper()
      {
      }

      public override FSharpFunc<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>, FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>
      Invoke(
        Tuple<Return, FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>
        tupledArg)
      {
        // Both tuple items are null. They only select the option instance of FSharpPlus's Return
        // by their types. The resulting function wraps its argument in Some.
        return Return.Return<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>(
          tupledArg.Item2, tupledArg.Item1);
      }
    }

    [Serializable]
    internal sealed class WorldLoader : FSharpFunc<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Game Game;

      internal WorldLoader(Game Game)
      {
        this.Game = Game;
      }

      public override FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>
      Invoke(
        FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>> factory)
      {
        // Calls the curried factory with the game's resource manager and random source to build a
        // new world on every call.
        World world = FSharpFunc<IResourceManager, IRandom>.InvokeFast<World>(
          factory,
          this.Game.resourceManager,
          this.Game.random);
        // Worlds built here carry the flag false, while the world from StartupWorldFactory carries
        // true.
        var entry = new Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>(factory, world, false);
        // Applies the Return-based mapper to entry, which yields Some entry. As a result, this
        // loader never returns None.
        var result = FSharpFunc<Tuple<Return, FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>, Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>.InvokeFast<FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>(
          new ReturnTupleMapper(),
          new Tuple<Return, FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>(
            null,
            null),
          entry);
        return result;
      }
    }

    [Serializable]
    internal sealed class LevelLookup : FSharpFunc<string, FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Game Game;

      internal LevelLookup(Game Game)
      {
        this.Game = Game;
      }

      public override FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>
      Invoke(
        string levelName)
      {
        // Looks up the name in Levels.worldFactories. An unknown name gives None, and no world is
        // built. A known name such as "square-cave" gives Some(factory, freshly built world,
        // false).
        return OptionModule.Bind<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>(
          new WorldLoader(this.Game),
          MapModule.TryFind<string, FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>>(levelName,Levels.worldFactories));
      }
    }

    [Serializable]
    internal sealed class FirstArgumentLevelLoader : FSharpFunc<Unit, FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Game Game;

      public FSharpList<string> Arguments;

      public override FSharpOption<Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>
      Invoke(
        Unit unitVar)
      {
        // TryHead gives the first argument, or None for an empty list. An empty argument list
        // therefore yields None without any lookup.
        return OptionModule.Bind<string, Tuple<FSharpFunc<IResourceManager, FSharpFunc<IRandom, World>>, World, bool>>(
          new LevelLookup(this.Game),
          TryHead.TryHead<string>(this.Arguments, null));
      }
    }

    [Serializable]
    internal sealed class UnitReturnBinder : FSharpFunc<Tuple<Return, FSharpOption<Unit>>, FSharpFunc<Unit, FSharpOption<Unit>>>
    {
      [DebuggerNonUserCode]
      internal UnitReturnBinder()
      {
      }

      public override FSharpFunc<Unit, FSharpOption<Unit>> Invoke(
        Tuple<Return, FSharpOption<Unit>> tupledArg)
      {
        // Uses the same Return pattern as ReturnTupleMapper with unit: the null witness picks the
        // option instance, giving a function that returns Some ().
        return Return.Return<Unit>(tupledArg.Item2, tupledArg.Item1);
      }
    }

    [Serializable]
    internal sealed class GlobalActionResponder : FSharpFunc<GlobalEffect, UIResponse<GlobalEffect>>
    {
      [DebuggerNonUserCode]
      internal GlobalActionResponder()
      {
      }

      public override UIResponse<GlobalEffect> Invoke(GlobalEffect arg0)
      {
        // Wraps the effect as a UIResponse action so that UI code can return it as its response.
        return UIResponse<GlobalEffect>.NewAction(arg0);
      }
    }

    [Serializable]
    internal sealed class UnitPositionGetter : FSharpFunc<IUnit, Vec>
    {
      [DebuggerNonUserCode]
      internal UnitPositionGetter()
      {
      }

      public override Vec Invoke(IUnit unit)
      {
        // Reads the unit's current position, for callers that map units to Vec values.
        return unit.Pos;
      }
    }

    [Serializable]
    internal sealed class TweenStepper : FSharpFunc<TweenedVec, TweenedVec>
    {
      public double Delta;

      [DebuggerNonUserCode]
      internal TweenStepper(double Delta)
      {
        this.Delta = Delta;
      }

      public override TweenedVec Invoke(TweenedVec x)
      {
        // Advances the tween by Delta using TweenedVec.update. The same Delta is applied to every
        // tween this stepper is given.
        return Telnobex.Presentation.TweenedVec.update(this.Delta, x);
      }
    }

    [Serializable]
    internal sealed class CameraTweenApplier : FSharpFunc<TweenedVec, Unit>
    {
      public Game Game;

      [DebuggerNonUserCode]
      internal CameraTweenApplier(Game Game)
      {
        this.Game = Game;
      }

      public override Unit Invoke(TweenedVec x)
      {
        // Samples the tween through quadratic in-out easing and centres the camera on that point.
        // Zoom is kept because MoveCameraTo copies the scale values.
        GameSetup.MoveCameraTo(this.Game, Telnobex.Presentation.TweenedVec.get(Internal.quadraticInOut, x));
        return null;
      }
    }

    [Serializable]
    internal sealed class OptionalTweenIterator : FSharpFunc<FSharpOption<TweenedVec>, Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<TweenedVec, Unit> action;

      [DebuggerNonUserCode]
      internal OptionalTweenIterator(FSharpFunc<TweenedVec, Unit> action)
      {
        this.action = action;
      }

      public override Unit Invoke(FSharpOption<TweenedVec> source)
      {
        // Runs action on the tween only when source is Some. None does nothing.
        Iterate.Iterate<TweenedVec>(source, this.action);
        return null;
      }
    }

    [Serializable]
    internal sealed class IncompleteTweenPredicate : FSharpFunc<TweenedVec, bool>
    {
      [DebuggerNonUserCode]
      internal IncompleteTweenPredicate()
      {
      }

      public override bool Invoke(TweenedVec x)
      {
        // Returns true until TweenedVec.complete reports the tween as finished, so it can keep
        // only tweens that are still running.
        return !Telnobex.Presentation.TweenedVec.complete(x);
      }
    }

    [Serializable]
    internal sealed class SystemClock : ITime
    {
      /// <summary>
      /// Reports local time, not UTC.
      /// </summary>
      public DateTime Now => DateTime.Now;
    }

    [Serializable]
    internal sealed class GlobalEffectDispatcher : FSharpFunc<GlobalEffect, Unit>
    {
      public Game Game;

      [DebuggerNonUserCode]
      internal GlobalEffectDispatcher(Game Game)
      {
        this.Game = Game;
      }

      public override Unit Invoke(GlobalEffect action)
      {
        // Passes every effect straight to the game's globalReducer. Whatever the effect changes
        // happens inside that reducer.
        this.Game.globalReducer(action);
        return null;
      }
    }
  }
}
