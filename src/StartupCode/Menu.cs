/*
 * Builds the menu screens as fixed F# lists of UI elements (text blocks, buttons and an Escape key
 * hook), each wired to a GlobalEffect that the UI runs when triggered. Label/effect pairs pass
 * through a button-list function that turns them into elements, and static fields then combine
 * those lists into the main menu and defeat screens. C# initializes these static fields in the
 * order they are written, so a list must be declared above any field that reads it.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static Telnobex.UI.DomainTypes;
using Telnobex.Presentation;
using static Telnobex.Common.DomainTypes;
using Telnobex.Common;
using Microsoft.Xna.Framework.Input;
using System.Reflection;
using Telnobex;
using static Telnobex.UI.DomainTypes.Element<Telnobex.GlobalEffect>;
using static Telnobex.Menu;
using VecI = Telnobex.Common.DomainTypes.VecI;
using Presentation = Telnobex.Presentation;

namespace StartupCode
{
    static class Menu
    {
        /// <summary>
        /// Composes a ButtonFactory inside a ButtonListBuilder, giving an F# function that maps a
        /// list of (label, effect) pairs to a list of button elements.
        /// </summary>
        internal static readonly FSharpFunc<FSharpList<Tuple<string, GlobalEffect>>, FSharpList<Element<GlobalEffect>>> ButtonListFactory =
            new ButtonListBuilder(
                new ButtonFactory());

        /// <summary>
        /// Read once at type initialization, so the entry assembly must carry an informational
        /// version attribute or the first use of this class throws.
        /// </summary>
        internal static readonly string BuildVersion = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        /// <summary>
        /// The Back button spans x 250 to 550, and the "&gt;" button starts at 560, leaving a
        /// 10-pixel gap to its right.
        /// </summary>
        internal static readonly FSharpList<Element<GlobalEffect>> UnitSelectionElements = FList(
            NewText(new TextInfo(new Pos(new VecI(50, 50), new VecI(700, 400)), 1,
                    $@"
                Unit Selection

                LMB - Select
                RMB - Move
                Ctrl + RMB - (Mothership) Rally Point / worker rally point (if on minerals)
                1, 2, 3, ... - Select a control group
                Ctrl + 1, 2, 3... - Create a control group
                Shift + 1, 2, 3... - Add to a control group
                Alt + 1, 2, 3... - Create control group, remove from other control groups

                Abilities

                Q - Ability 1 (Build Marine, Siege)
                W - Ability 2 (Build Worker)
                E - Ability 3 (Build Tank)
                R - Ability 4 (Build Wraith)
                Z - Ability 4 (Build Kami)
                A - Attack Move
                S - Stop
                Shift + <ability key> - queue an action
                Y - Set rally point
                U - Set worker rally point
                ESC - Cancel production",
                    true)),
            NewButton(new ButtonInfo<GlobalEffect>(new Pos(new VecI(250, 500), new VecI(300, 50)), "Back", Presentation.Color.wall, new PopStateAction())),
            NewButton(new ButtonInfo<GlobalEffect>(new Pos(new VecI(560, 500), new VecI(50, 50)), ">", Presentation.Color.wall, new SwapToPage1Action()))
            );

        /// <summary>
        /// The "&lt;" button spans x 190 to 240, sitting 10 pixels left of Back, mirroring "&gt;"
        /// on the unit selection page.
        /// </summary>
        internal static readonly FSharpList<Element<GlobalEffect>> GeneralHelpElements = FList(
            NewText(new TextInfo(new Pos(new VecI(50, 50), new VecI(700, 400)), 1,
                    $@"
                General

                Mouse to the edge of the screen - move camera
                F10 - Pause Menu
                F12 - Toggle Debug Mode
                Alt + Enter - toggle full screen",
                    true)),
            NewButton(new ButtonInfo<GlobalEffect>(new Pos(new VecI(250, 500), new VecI(300, 50)), "Back", Presentation.Color.wall, new PopStateOnClick())),
            NewButton(new ButtonInfo<GlobalEffect>(new Pos(new VecI(190, 500), new VecI(50, 50)), "<", Presentation.Color.wall, new SwapToControlsAction()))
            );

        /// <summary>
        /// Unlike the help pages, this screen has a single Back button and no page arrows.
        /// </summary>
        internal static readonly FSharpList<Element<GlobalEffect>> AboutElements = FList(
            NewText(new TextInfo(new Pos(new VecI(50, 50), new VecI(700, 400)), 1,
                $@"
                Marine King

                A game by Alex Sample [samplestudio.example]

                Libraries:
                 - Monogame
                 - Aether Lenses by lensmaker
                 - Monogame.Extended
                 - FSharpPlus
                 - EpPathFinding.cs by pathdev
                 - Legivel by yamldev
                 - QuadTrees by treedev
",
                true)),
            NewButton(new ButtonInfo<GlobalEffect>(new Pos(new VecI(250, 500), new VecI(300, 50)), "Back", Presentation.Color.wall, new PopStateOnCancel()))
            );

        /// <summary>
        /// Must stay above MainMenuElements, which reads it during static initialization; moved
        /// below, it would still be null there.
        /// </summary>
        private static readonly FSharpList<Element<GlobalEffect>> buttons =
            buttonList.Invoke(
                    FList(
                        new Tuple<string, GlobalEffect>("Controls", GlobalEffect.NewPushUIState(controls)),
                        new Tuple<string, GlobalEffect>("Back", GlobalEffect.ExitUIState)
                    ));

        /// <summary>
        /// An F# function from unit to GlobalEffect; each call produces whatever effect
        /// PopStateOnExit returns.
        /// </summary>
        internal static readonly FSharpFunc<Microsoft.FSharp.Core.Unit, GlobalEffect> ResetEffectFunc = new PopStateOnExit();

        /// <summary>
        /// Append puts the Escape hook after the buttons, so the main menu also runs BackAction on
        /// Escape, not only through its Back button.
        /// </summary>
        internal static readonly FSharpList<Element<GlobalEffect>> MainMenuElements =
            ListModule.Append(buttons, FList<Element<GlobalEffect>>(NewKeyHook(new KeyHookInfo<GlobalEffect>(Keys.Escape, BackAction))));
        /// <summary>
        /// Cons places the "Defeat" title first; Quit does not exit directly but pushes a
        /// confirmation state that yields GlobalEffect.Quit.
        /// </summary>
        internal static readonly FSharpList<Element<GlobalEffect>> DefeatElements =
            FSharpList<Element<GlobalEffect>>.Cons(title<GlobalEffect>("Defeat"),
                buttonList.Invoke(
                    FList(
                        new Tuple<string, GlobalEffect>("Again", GlobalEffect.OpenMainMenu),
                        new Tuple<string, GlobalEffect>("Quit", GlobalEffect.NewPushUIState(confirm(GlobalEffect.Quit,"Quit the game?")))
                    )));

        /// <summary>
        /// Mutable and static, so one page index starting at 0 is shared by all code and survives
        /// between menu visits.
        /// </summary>
        internal static int CurrentPage = 0;

        /// <summary>
        /// Wraps the arguments into an immutable F# list in the order given; calling it with no
        /// arguments gives the empty list.
        /// </summary>
        private static FSharpList<T> FList<T>(params T[] items) => ListModule.OfArray(items);
    }
}
