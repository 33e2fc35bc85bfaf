/*
 * Turns a frame's UI events and typed console lines into GlobalEffect values, and exposes a few
 * values the game setup shares. globalActions looks for Alt+Enter among the events, using
 * AltButtonDownFilter as the predicate. parseConsoleCommand splits a console line on spaces. It
 * handles "reset" and two-word level/load lines itself and passes every other line to
 * ParseGlobalCommand, which handles the toggles, exit and the error cases. Every parse returns an
 * FSharpResult: Ok holds the effect to apply, and Error holds a message for the console.
 */
namespace Telnobex {
  [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
  public static class Internal { 
    
    /// <summary>
    /// A getter, so each read returns whatever GameSetup.EasingFunction holds at that moment;
    /// nothing is cached here.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
    public static global::Microsoft.FSharp.Core.FSharpFunc<double, double> quadraticInOut {
      get {
        return global::App.Spawning.GameSetup.EasingFunction;
      }
    }
    
    /// <summary>
    /// Returns at most one ToggleFullscreen, however many Alt+Enter presses are in the list. An
    /// empty event list gives an empty effect list.
    /// </summary>
    public static global::Microsoft.FSharp.Collections.FSharpList<global::Telnobex.GlobalEffect> globalActions(global::Microsoft.FSharp.Collections.FSharpList<global::Telnobex.UI.DomainTypes.Event> events) {
      if (global::Microsoft.FSharp.Collections.ListModule.Exists<global::Telnobex.UI.DomainTypes.Event>(new global::Telnobex.Internal.AltButtonDownFilter(), events)) {
        return global::Microsoft.FSharp.Collections.FSharpList<global::Telnobex.GlobalEffect>.Cons(global::Telnobex.GlobalEffect.ToggleFullscreen, global::Microsoft.FSharp.Collections.FSharpList<global::Telnobex.GlobalEffect>.Empty);
      }
      return global::Microsoft.FSharp.Collections.FSharpList<global::Telnobex.GlobalEffect>.Empty;
    }
    
    /// <summary>
    /// Expects the token list made by parseConsoleCommand; unitVar is never read. Each rule below
    /// matches on the exact token count, so stray spaces change the result: "exit " splits to
    /// ["exit"; ""], is not single-word, and ends in "Invalid command".
    /// </summary>
    internal static global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string> ParseGlobalCommand(global::Microsoft.FSharp.Collections.FSharpList<string> matchValue, global::Microsoft.FSharp.Core.Unit unitVar) {
      // An empty list only gets the command list as an error; a Split result from
      // parseConsoleCommand always has at least one token.
      if (matchValue.TailOrNull == null) {
        return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewError("Enter a command. Commands: reset; level; load; fog; grid; exit");
      }
      global::Microsoft.FSharp.Collections.FSharpList<string> source = matchValue;
      global::Microsoft.FSharp.Collections.FSharpList<string> this_1 = source.TailOrNull;
      // True when the list holds exactly one token.
      bool singleWord = this_1.TailOrNull == null;
      // True only for exactly two tokens whose second is "toggle"; "fog toggle now" fails because
      // a third token is present.
      bool toggleArgument = !singleWord && string.Equals(this_1.HeadOrDefault, "toggle") && this_1.TailOrNull.TailOrNull == null;
      if (string.Equals(source.HeadOrDefault, "fog") && toggleArgument) {
        return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewOk(global::Telnobex.GlobalEffect.ToggleFog);
      }
      if (string.Equals(source.HeadOrDefault, "grid") && toggleArgument) {
        return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewOk(global::Telnobex.GlobalEffect.FlipShowGrid);
      }
      if (string.Equals(source.HeadOrDefault, "logging") && toggleArgument) {
        return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewOk(global::Telnobex.GlobalEffect.FlipShowUnitDebugInfo);
      }
      if (string.Equals(source.HeadOrDefault, "exit") && singleWord) {
        return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewOk(global::Telnobex.GlobalEffect.Quit);
      }
      // A blank or empty line splits to [""], so it gets the same hint as an empty list instead of
      // "Invalid command".
      if (string.Equals(source.HeadOrDefault, "") && singleWord) {
        return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewError("Enter a command. Commands: reset; level; load; fog; grid; exit");
      }
      // The format string has no placeholders, so the message is the literal text.
      return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewError(global::Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<string>(new global::Microsoft.FSharp.Core.PrintfFormat<string,global::Microsoft.FSharp.Core.Unit,string,string,global::Microsoft.FSharp.Core.Unit>("Invalid command")));
    }
    
    public static global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string> parseConsoleCommand(string line) {
      // StringSplitOptions.None keeps empty tokens: "load  forest" (two spaces) becomes ["load";
      // ""; "forest"] and so fails the two-token match below.
      global::Microsoft.FSharp.Collections.FSharpList<string> inputString = global::Microsoft.FSharp.Collections.ArrayModule.ToList<string>(line.Split(' ', global::System.StringSplitOptions.None));
      // A non-null tail means the list is non-empty, which holds for any Split result.
      if (inputString.TailOrNull != null) {
        global::Microsoft.FSharp.Collections.FSharpList<string> source = inputString;
        global::Microsoft.FSharp.Collections.FSharpList<string> source2 = source.TailOrNull;
        // Matches only the single word "reset"; "reset now" falls through to ParseGlobalCommand.
        if (string.Equals(source.HeadOrDefault, "reset") && source2.TailOrNull == null) {
          return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewOk(global::Telnobex.GlobalEffect.OpenMainMenu);
        }
        // The tail has exactly one element, so the line has exactly two tokens.
        if (source2.TailOrNull != null && source2.TailOrNull.TailOrNull == null) {
          // The first token is passed to Common.oneOf together with the words "level" and "load".
          // The branch continues only when it returns a value.
          global::Microsoft.FSharp.Core.FSharpOption<string> matchValue = global::Common.oneOf<string>(global::Microsoft.FSharp.Collections.FSharpList<string>.Cons("level", global::Microsoft.FSharp.Collections.FSharpList<string>.Cons("load", global::Microsoft.FSharp.Collections.FSharpList<string>.Empty)), source.HeadOrDefault);
          if (matchValue != null) {
            // The second token is the requested name, e.g. "level forest" gives "forest".
            string levelName = source2.HeadOrDefault;
            // Only checks that a factory is registered under that name; the factory is not called
            // here, and LoadLevel carries just the name.
            if (global::Microsoft.FSharp.Collections.MapModule.ContainsKey<string,global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Presentation.DomainTypes.IResourceManager, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Common.DomainTypes.IRandom, global::Telnobex.World>>>(levelName, global::Telnobex.Levels.worldFactories)) {
              return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewOk(global::Telnobex.GlobalEffect.NewLoadLevel(levelName));
            }
            else {
              // Builds the hint from every key in worldFactories, joined with "; ", and puts it
              // after a line break in the error text.
              string levelsAvailable = string.Join("; ", global::Telnobex.Extensions.Map.keys<string, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Presentation.DomainTypes.IResourceManager, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Common.DomainTypes.IRandom, global::Telnobex.World>>>(global::Telnobex.Levels.worldFactories));
              return global::Microsoft.FSharp.Core.FSharpResult<global::Telnobex.GlobalEffect, string>.NewError(global::Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<global::Microsoft.FSharp.Core.FSharpFunc<string,string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<string,string>,global::Microsoft.FSharp.Core.Unit,string,string,string>("Bad level name. Worlds Available: \n%s")).Invoke(levelsAvailable));
            }
          }
        }
      }
      // Also reached when a two-word level/load line fails the Common.oneOf check.
      return ParseGlobalCommand(inputString, null);
    }
    
    /// <summary>
    /// Reads the window's client bounds at call time, so the result follows the current window size
    /// in pixels, not a stored value.
    /// </summary>
    public static global::Telnobex.Common.DomainTypes.VecI clientSize(global::Microsoft.Xna.Framework.Game game) {
      global::Microsoft.Xna.Framework.Rectangle arg0 = game.Window.ClientBounds;
      return new global::Telnobex.Common.DomainTypes.VecI(arg0.Width, arg0.Height);
    }
    
    /// <summary>
    /// Like quadraticInOut, re-read from GameSetup on every access.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
    public static global::Telnobex.DomainTypes.UIFilter defaultUIFilter {
      get {
        return global::App.Spawning.GameSetup.DefaultFilter;
      }
    }

    /// <summary>
    /// An F# function value that wraps the MonoGame.Extended quadratic in-out easing.
    /// </summary>
    [global::System.Serializable]
    internal sealed class QuadraticInOutEasing : global::Microsoft.FSharp.Core.FSharpFunc<double, double> {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal QuadraticInOutEasing() {
      }
      /// <summary>
      /// The input is narrowed to float before the call, and the float result widens back to
      /// double, so precision is limited to single precision.
      /// </summary>
      public override double Invoke(double x) {
        return global::MonoGame.Extended.Tweening.EasingFunctions.QuadraticInOut((float)x);
      }
    }

    /// <summary>
    /// The predicate behind globalActions.
    /// </summary>
    [global::System.Serializable]
    internal sealed class AltButtonDownFilter : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.UI.DomainTypes.Event, bool> {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal AltButtonDownFilter() {
      }
      /// <summary>
      /// Each nested type test has to pass in turn; a ButtonDown of any key other than Enter, or a
      /// press that is not a key press, drops to the final false.
      /// </summary>
      public override bool Invoke(global::Telnobex.UI.DomainTypes.Event _arg1) {
        if (_arg1 is global::Telnobex.UI.DomainTypes.Event.ButtonDown tupledArg) {
          if (tupledArg.item1 is global::Telnobex.UI.DomainTypes.ButtonPress.Key keyData1) {
            if (keyData1.item == global::Microsoft.Xna.Framework.Input.Keys.Enter) {
              global::Microsoft.FSharp.Collections.FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> activeModifiers = tupledArg.item2;
              // Structural set equality, so the modifiers must be exactly {Alt}: Alt+Shift+Enter
              // yields false, and so does Enter with no modifiers.
              return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<global::Microsoft.FSharp.Collections.FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(activeModifiers, new global::Microsoft.FSharp.Collections.FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>(global::Microsoft.FSharp.Collections.FSharpList<global::Telnobex.UI.DomainTypes.ButtonModifier>.Cons(global::Telnobex.UI.DomainTypes.ButtonModifier.Alt, global::Microsoft.FSharp.Collections.FSharpList<global::Telnobex.UI.DomainTypes.ButtonModifier>.Empty)));
            }
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Lifts an AbilityInfo into an option for callers that expect one.
    /// </summary>
    [global::System.Serializable]
    internal sealed class AbilityInfoToOption : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.DomainTypes.AbilityInfo, global::Microsoft.FSharp.Core.FSharpOption<global::Telnobex.DomainTypes.AbilityInfo>> {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal AbilityInfoToOption() {
      }
      /// <summary>
      /// Always returns Some and never None, so no value is filtered out.
      /// </summary>
      public override global::Microsoft.FSharp.Core.FSharpOption<global::Telnobex.DomainTypes.AbilityInfo> Invoke(global::Telnobex.DomainTypes.AbilityInfo arg0) {
        return global::Microsoft.FSharp.Core.FSharpOption<global::Telnobex.DomainTypes.AbilityInfo>.Some(arg0);
      }
    }
  }
}
