/*
 * Builds the UI element lists for the game's screens: the in-game HUD and the startup, pause,
 * victory and confirmation menus. Each screen is an F# list of Element<GlobalEffect>, and each
 * button or key hook carries a function that returns a GlobalEffect value rather than acting
 * itself. gameplayMenu reads the world, the selection, the aiming state and the notifications, and
 * yields elements in a fixed order from a local iterator that ListModule.OfSeq copies into a list.
 * The nested FSharpFunc subclasses are such effect functions: each returns a fixed effect, or a
 * swap to one of the screen lists exposed by the static properties.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.Xna.Framework;
using static Telnobex.UI.DomainTypes;
using static Telnobex.Presentation.DomainTypes;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Geometry.DomainTypes;
using Microsoft.Xna.Framework.Input;

namespace Telnobex
{
    using static Telnobex.UI.DomainTypes.Element<GlobalEffect>;
    using FUnit = Microsoft.FSharp.Core.Unit;

    public static partial class Menu
    {
        /// <summary>
        /// Takes (label, effect) pairs and returns one button element per pair, so callers such as
        /// victory and confirm only supply labels and effects.
        /// </summary>
        public static FSharpFunc<FSharpList<Tuple<string, GlobalEffect>>, FSharpList<Element<GlobalEffect>>> buttonList
        {
            get { return global::StartupCode.Menu.ButtonListFactory; }
        }

        public static string version
        {
            get { return global::StartupCode.Menu.BuildVersion; }
        }

        public static FSharpList<Element<GlobalEffect>> controls
        {
            get { return global::StartupCode.Menu.UnitSelectionElements; }
        }

        public static FSharpList<Element<GlobalEffect>> controlsPage1
        {
            get { return global::StartupCode.Menu.GeneralHelpElements; }
        }

        public static FSharpList<Element<GlobalEffect>> credits
        {
            get { return global::StartupCode.Menu.AboutElements; }
        }

        public static FSharpList<Element<GlobalEffect>> options
        {
            get { return global::StartupCode.Menu.MainMenuElements; }
        }

        /// <summary>
        /// Takes unit and returns an effect, in the same shape as the click handlers of the buttons
        /// built here.
        /// </summary>
        internal static FSharpFunc<FUnit, GlobalEffect> BackAction
        {
            get { return global::StartupCode.Menu.ResetEffectFunc; }
        }

        public static FSharpList<Element<GlobalEffect>> defeat
        {
            get { return global::StartupCode.Menu.DefeatElements; }
        }

        /// <summary>
        /// Tints a unit icon from green at full health to red at none. For example, Cur 30 of Max
        /// 120 gives relative 0.25, so red is (int)(255 * 0.75) = 191 and green is (int)63.75 = 63.
        /// Units without a health value are drawn AntiqueWhite untinted.
        /// </summary>
        public static Color color(DomainTypes.UnitUIInfo info)
        {
            var healthOption = info.health;
            if (healthOption == null)
            {
                return Color.AntiqueWhite;
            }
            var health = healthOption.Value;
            // The cast makes this a floating-point division, so the ratio is not truncated to 0 or
            // 1 when Cur and Max are integers.
            double relative = health.Cur / (double)health.Max;
            return new Color((int)(255 * (1 - relative)), (int)(255 * (relative)), 0);
        }

        public static FSharpList<Element<GlobalEffect>> gameplayMenu(World world, DomainTypes.UIFilter uiFilter, FSharpOption<Common.DomainTypes.Ability> aiming, FSharpFunc<int, FSharpFunc<DomainTypes.Selection, FSharpList<DomainTypes.AbilityInfo>>> getCommands, FSharpList<Tuple<DateTime, int, DomainTypes.Notification>> notifications)
        {
            var humanPlayer = world.HumanPlayer;
            // Captured as IWorld because the iterator reads Selection, Map and ResourceManager
            // through that interface.
            DomainTypes.IWorld world_ = world;
            // The local iterator runs once, here, and its elements are copied into an immutable
            // list in the order they were yielded.
            return ListModule.OfSeq(Elements());

            IEnumerable<Element<GlobalEffect>> Elements()
            {
                // Each objective gets its position in uiFilter.objectives as its index, starting
                // at 0.
                int index = 0;
                foreach (var objective in uiFilter.objectives)
                {
                    yield return NewObjective(new ObjectiveInfo(index, objective.Item1, objective.Item2));
                    index++;
                }

                var units = world_.Selection.unitList;
                // The detailed panel appears only when exactly one live unit is selected. An empty
                // selection, several units, or one dead unit falls to the grid branch below.
                if (!units.IsEmpty && units.Tail.IsEmpty && !units.Head.Dead)
                {
                    var info = units.Head.UIInfo;
                    Color color = Menu.color(info);
                    // The icon grows around a fixed centre. With iconScale 1.5 the offset is 40 *
                    // 0.5 = 20, so it is drawn at (195, 465) with size 120, centred at (255, 525),
                    // the same centre as the 80-pixel icon at (215, 485).
                    yield return NewImage(new ImageInfo(new UI.DomainTypes.Pos(new VecI(215, 485) - Geometry.Vec.discrete(vec(40.0, 40.0) * (info.iconScale - 1.0)),
                                                                               Geometry.Vec.discrete(vec(80.0, 80.0) * info.iconScale)), 0.8f,
                                                        SpriteImage.NewTexture(info.icon), color, info.rotation, true));
                    yield return NewText(new TextInfo(new UI.DomainTypes.Pos(new VecI(330, 480), new VecI(400, 155)), 1f, info.name, false));

                    if (info.health != null)
                    {
                        var health = info.health.Value;
                        yield return NewText(new TextInfo(new UI.DomainTypes.Pos(new VecI(330, 495), new VecI(400, 155)), 1f, $"Health: {health.Cur}/{health.Max}", false));
                    }

                    if (info.energy != null)
                    {
                        var energy = info.energy.Value;
                        yield return NewText(new TextInfo(new UI.DomainTypes.Pos(new VecI(330, 510), new VecI(400, 155)), 1f, $"Energy: {(int)energy.Cur}/{(int)energy.Max}", false));
                    }

                    if (info.buildQueue != null)
                    {
                        var buildQueue = info.buildQueue.Value;
                        // The background strip is 240 by 8. The fill drawn over it has the same
                        // origin and a width proportional to progress.
                        yield return NewImage(new ImageInfo(new UI.DomainTypes.Pos(new VecI(330, 515), new VecI(240, 8)), 0.8f, SpriteImage.WhiteSquare, Presentation.Color.background, 0.0, true));
                        // With Cur 3 and Max 4 the fill is Round(240.0 * 3 / 4) = 180 pixels wide.
                        yield return NewImage(new ImageInfo(new UI.DomainTypes.Pos(new VecI(330, 515), new VecI((int)System.Math.Round(240.0 * buildQueue.Cur / buildQueue.Max), 8)), 0.81f, SpriteImage.WhiteSquare, Color.AntiqueWhite, 0.0, true));

                        // Queued tasks are laid out left to right, 40 pixels apart starting at x
                        // 330, below the progress bar.
                        foreach (var entry in Extensions.Seq.enumerate(buildQueue.Queue))
                        {
                            string textureName;
                            switch (entry.Item2.Tag)
                            {
                                case DomainTypes.BuildQueueTask.Tags.Worker:
                                    textureName = "Worker";
                                    break;
                                case DomainTypes.BuildQueueTask.Tags.Tank:
                                    textureName = "Tank";
                                    break;
                                case DomainTypes.BuildQueueTask.Tags.XWing:
                                    textureName = "X-Wing";
                                    break;
                                case DomainTypes.BuildQueueTask.Tags.Kami:
                                    textureName = "Kami";
                                    break;
                                // Every task tag not listed above falls back to the Marine-Icon
                                // texture.
                                default:
                                    textureName = "Marine-Icon";
                                    break;
                            }
                            var texture = world_.ResourceManager.Texture(textureName);
                            // The angle is -45 degrees converted to radians, -π/4.
                            yield return NewImage(new ImageInfo(new UI.DomainTypes.Pos(new VecI(330 + entry.Item1 * 40, 530), new VecI(30, 30)), 0.81f,
                                                                SpriteImage.NewTexture(texture), Color.AntiqueWhite, -45.0 / 180.0 * global::Common.Pi, true));
                        }
                    }
                }
                else
                {
                    // Selected units are drawn in rows of 8 on a 20-pixel grid starting at (196,
                    // 460).
                    int row = 0;
                    // ChunkBySize gives full chunks of 8 with a shorter last chunk. Ten units give
                    // rows of 8 and 2, and the tenth unit, at x 1 and row 1, sits at (216, 480).
                    foreach (var chunk in SeqModule.ChunkBySize(8, units))
                    {
                        for (int x = 0; x < chunk.Length; x++)
                        {
                            var unit = chunk[x];
                            var info = unit.UIInfo;
                            Color color = Menu.color(info);
                            // A dead unit is skipped but keeps its grid slot, so the icons after
                            // it do not shift.
                            if (!unit.Dead)
                            {
                                // The same centring as the single-unit icon, on a 20-pixel base:
                                // the offset is 10 * (iconScale - 1).
                                yield return NewImage(new ImageInfo(new UI.DomainTypes.Pos(new VecI(196, 460) - Geometry.Vec.discrete(vec(10.0, 10.0) * (info.iconScale - 1.0)) + new VecI(x, row) * 20,
                                                                                           Geometry.Vec.discrete(vec(20.0, 20.0) * info.iconScale)), 0.8f,
                                                                    SpriteImage.NewTexture(info.icon), color, info.rotation, true));
                            }
                        }
                        row++;
                    }
                }

                // The minimap marks only Critical notifications. Each position is divided by the
                // map size to give a fraction of the map, and clicking the minimap turns the
                // clicked point into SetCameraRelative.
                yield return NewMinimap(new MinimapInfo<GlobalEffect>(new UI.DomainTypes.Pos(new VecI(3, 417), new VecI(180, 180)),
                    ListModule.Map(
                        FuncConvert.FromFunc<Tuple<DateTime, int, DomainTypes.Notification>, Geometry.DomainTypes.Vec>(notification =>
                        {
                            var size = Environment.WorldMap.size.Invoke(world_.Map);
                            // A notification at (500, 250) on a map of size (1000, 1000) becomes
                            // (0.5, 0.25). The map size is looked up again for each notification.
                            return vec(notification.Item3.pos.x / size.x, notification.Item3.pos.y / size.y);
                        }),
                        ListModule.Filter(
                            FuncConvert.FromFunc<Tuple<DateTime, int, DomainTypes.Notification>, bool>(notification => notification.Item3.severity.Equals(DomainTypes.Severity.Critical)),
                            notifications)),
                    FuncConvert.FromFunc<Geometry.DomainTypes.Vec, GlobalEffect>(GlobalEffect.NewSetCameraRelative)));

                yield return NewImage(new ImageInfo(new UI.DomainTypes.Pos(new VecI(0, 0), new VecI(800, 600)), 0.75f, SpriteImage.NewTexture(world_.ResourceManager.Texture("UI/UI-Background")), Color.White, 0.0, false));
                yield return NewImage(new ImageInfo(new UI.DomainTypes.Pos(new VecI(-133, 0), new VecI(1067, 600)), 0.74f, SpriteImage.NewTexture(world_.ResourceManager.Texture("UI/UI-Shadow")), Color.White, 0.0, false));
                yield return NewImage(new ImageInfo(new UI.DomainTypes.Pos(new VecI(0, 0), new VecI(800, 600)), 0.99f, SpriteImage.NewTexture(world_.ResourceManager.Texture("UI/UI-Overlay")), Color.White, 0.0, false));
                // The Menu button and F10 both yield TogglePause.
                yield return NewButton(new ButtonInfo<GlobalEffect>(new UI.DomainTypes.Pos(new VecI(485, 455), new VecI(100, 30)), "Menu", Presentation.Color.wall, FuncConvert.FromFunc<FUnit, GlobalEffect>((_) => GlobalEffect.TogglePause)));

                // Without an ability being aimed, the command grid is shown. While aiming, it is
                // replaced by a hint and an Abort button.
                if (aiming == null)
                {
                    // The available commands depend on the human player's minerals and the current
                    // selection.
                    var commands = getCommands.Invoke(humanPlayer.self.minerals).Invoke(world_.Selection);
                    // SeqModule.Choose keeps only the commands for which uiFilter.abilityProcessor
                    // returns Some, and yields what it returns. This lets the filter hide or alter
                    // buttons.
                    foreach (var command in SeqModule.Choose(uiFilter.abilityProcessor, commands))
                    {
                        // command.pos is a cell in a 40-pixel grid from (597, 437). Cell (1, 2)
                        // lands at (637, 517).
                        yield return NewCommandButton(new CommandButtonInfo<GlobalEffect>(new UI.DomainTypes.Pos(new VecI(597, 437) + command.pos * 40, new VecI(38, 38)),
                            command.label, command.hotkey, command.tooltip, command.icon, command.status, command.ability, command.targeting));
                    }
                }
                else
                {
                    string hint;
                    switch (aiming.Value.Tag)
                    {
                        case Common.DomainTypes.Ability.Tags.Ability1:
                            hint = "Left click on unit\nApply range buff";
                            break;
                        case Common.DomainTypes.Ability.Tags.Ability2:
                            hint = "Left click on ground\nApply damage buff";
                            break;
                        case Common.DomainTypes.Ability.Tags.Ability3:
                            hint = "Left click on ground\nApply armor buff";
                            break;
                        case Common.DomainTypes.Ability.Tags.AttackMove:
                            hint = "Left click on ground\nAttack-Move";
                            break;
                        // Any aimed ability without its own hint gets a generic one.
                        default:
                            hint = "Left click\nUse Ability";
                            break;
                    }
                    yield return NewText(new TextInfo(new UI.DomainTypes.Pos(new VecI(607, 447), new VecI(38, 38)), 1f, $"{hint}\n\nRight Click\n - Cancel", false));
                    // The Abort button sits in grid cell (4, 3), at (757, 557), and is bound to
                    // Escape. It issues the Cancel ability with self-cast targeting.
                    yield return NewCommandButton(new CommandButtonInfo<GlobalEffect>(new UI.DomainTypes.Pos(new VecI(597, 437) + new VecI(4, 3) * 40, new VecI(38, 38)),
                        "ABT", Keys.Escape, "Abort", world_.ResourceManager.Texture("UI/Icon-Abort"), AbilityStatus.NewAvailable(Color.Red), Common.DomainTypes.Ability.Cancel, AbilityTargeting.SelfCast));
                }

                // Notifications stack upward from y 390: index 0 is drawn at 370 and index 1 at
                // 350, each 20 high. The first one ends exactly where the minerals line starts.
                foreach (var entry in Extensions.Seq.enumerate(notifications))
                {
                    yield return NewNotification(new NotificationInfo(new UI.DomainTypes.Pos(new VecI(0, 390 - 20 * (entry.Item1 + 1)), new VecI(220, 20)), entry.Item2.Item2, entry.Item2.Item1, entry.Item2.Item3));
                }

                yield return NewText(new TextInfo(new UI.DomainTypes.Pos(new VecI(10, 390), new VecI(400, 30)), 1f, $"Minerals: {humanPlayer.self.minerals}", false));

                yield return NewKeyHook(new KeyHookInfo<GlobalEffect>(Keys.F10, FuncConvert.FromFunc<FUnit, GlobalEffect>((_) => GlobalEffect.TogglePause)));
                yield return NewKeyHook(new KeyHookInfo<GlobalEffect>(Keys.F12, FuncConvert.FromFunc<FUnit, GlobalEffect>((_) => GlobalEffect.FlipShowUnitDebugInfo)));

                // Camera and move controllers are included only when the filter allows them. The
                // selection controller is always last in the list.
                if (uiFilter.camera)
                {
                    yield return CameraController;
                }
                if (uiFilter.move)
                {
                    yield return MoveController;
                }
                yield return SelectionController;
            }
        }

        /// <summary>
        /// The startup screen: a button per level on the left; controls, credits and quit on the
        /// right; the version in the bottom corner.
        /// </summary>
        public static FSharpList<Element<GlobalEffect>> startup(Presentation.DomainTypes.IResourceManager rm)
        {
            // The list is built from the iterator once. The order of the level buttons follows the
            // enumeration order of Levels.worldFactories.
            return ListModule.OfSeq(Elements());

            // Rows are 75 pixels apart from y 150, so row 2 starts at y 300. Each button returns
            // its fixed effect through a CommandThunk.
            Element<GlobalEffect> MenuButton(int x, int row, string label, GlobalEffect effect) =>
                NewButton(new ButtonInfo<GlobalEffect>(new UI.DomainTypes.Pos(new VecI(x, 150 + row * 75), new VecI(300, 50)), label, Presentation.Color.wall, new CommandThunk(effect)));

            IEnumerable<Element<GlobalEffect>> Elements()
            {
                int row = 0;
                foreach (var level in Levels.worldFactories)
                {
                    // The post-increment gives the first level row 0, the next row 1, and so on.
                    // Each button loads the level by its key.
                    yield return MenuButton(90, row++, level.Key, GlobalEffect.NewLoadLevel(level.Key));
                }
                // Controls and Credits are pushed on top of the startup screen, in the right-hand
                // column at x 410.
                yield return MenuButton(410, 0, "Controls", GlobalEffect.NewPushUIState(controls));
                yield return MenuButton(410, 1, "Credits", GlobalEffect.NewPushUIState(credits));
                yield return MenuButton(410, 2, "Quit", GlobalEffect.Quit);
                yield return NewText(new TextInfo(new UI.DomainTypes.Pos(new VecI(10, 570), new VecI(300, 30)), 1f, version, false));
            }
        }

        /// <summary>
        /// The pause screen is the options list: Controls, and Back or Escape to resume.
        /// </summary>
        public static FSharpList<Element<GlobalEffect>> pause(Presentation.DomainTypes.IResourceManager rm) => options;

        /// <summary>
        /// The victory screen goes on to the level it is given.
        /// </summary>
        public static FSharpList<Element<GlobalEffect>> victory(Presentation.DomainTypes.IResourceManager rm, string levelName) =>
            FSharpList<Element<GlobalEffect>>.Cons(title<GlobalEffect>("Victory"),
                buttonList.Invoke(ListModule.OfArray(new[] { new Tuple<string, GlobalEffect>("Continue", GlobalEffect.NewLoadLevel(levelName)) })));

        /// <summary>
        /// A heading centred above the menu buttons.
        /// </summary>
        public static Element<T> title<T>(string text) =>
            Element<T>.NewText(new TextInfo(new UI.DomainTypes.Pos(new VecI(250, 100), new VecI(300, 80)), 2f, text, true));

        /// <summary>
        /// Asks the question; Yes gives onYes, No goes back to the screen below.
        /// </summary>
        public static FSharpList<Element<GlobalEffect>> confirm(GlobalEffect onYes, string question) =>
            FSharpList<Element<GlobalEffect>>.Cons(title<GlobalEffect>(question),
                buttonList.Invoke(ListModule.OfArray(new[] { new Tuple<string, GlobalEffect>("Yes", onYes), new Tuple<string, GlobalEffect>("No", GlobalEffect.PopUIState) })));

        /// <summary>
        /// Ignores its unit argument and returns the effect it was built with, every time it is
        /// invoked.
        /// </summary>
        internal sealed class CommandThunk : FSharpFunc<FUnit, GlobalEffect>
        {
            public GlobalEffect command;

            internal CommandThunk(GlobalEffect command)
            {
                this.command = command;
            }

            public override GlobalEffect Invoke(FUnit unitVar0)
            {
                return command;
            }
        }

        /// <summary>
        /// Places the button at position index from y 200, 75 pixels apart, below the title, which
        /// spans y 100 to 180. Deriving from the two-argument optimized closure lets
        /// ListModule.MapIndexed call Invoke(index, pair) in one step.
        /// </summary>
        internal sealed class ButtonFactory : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, Tuple<string, GlobalEffect>, Element<GlobalEffect>>
        {
            internal ButtonFactory()
            {
            }

            public override Element<GlobalEffect> Invoke(int index, Tuple<string, GlobalEffect> tupledArg)
            {
                string label = tupledArg.Item1;
                GlobalEffect command = tupledArg.Item2;
                return NewButton(new ButtonInfo<GlobalEffect>(new UI.DomainTypes.Pos(new VecI(250, 200 + index * 75), new VecI(300, 50)), label, Presentation.Color.wall, new CommandThunk(command)));
            }
        }

        /// <summary>
        /// Maps each pair together with its zero-based index through mapping, so the output list
        /// keeps the input's length and order. An empty input gives an empty list.
        /// </summary>
        internal sealed class ButtonListBuilder : FSharpFunc<FSharpList<Tuple<string, GlobalEffect>>, FSharpList<Element<GlobalEffect>>>
        {
            public FSharpFunc<int, FSharpFunc<Tuple<string, GlobalEffect>, Element<GlobalEffect>>> mapping;

            internal ButtonListBuilder(FSharpFunc<int, FSharpFunc<Tuple<string, GlobalEffect>, Element<GlobalEffect>>> mapping)
            {
                this.mapping = mapping;
            }

            public override FSharpList<Element<GlobalEffect>> Invoke(FSharpList<Tuple<string, GlobalEffect>> list)
            {
                return ListModule.MapIndexed(mapping, list);
            }
        }

        /// <summary>
        /// Returns PopUIState on every invocation.
        /// </summary>
        internal sealed class PopStateAction : FSharpFunc<FUnit, GlobalEffect>
        {
            internal PopStateAction()
            {
            }

            public override GlobalEffect Invoke(FUnit unitVar0)
            {
                return GlobalEffect.PopUIState;
            }
        }

        /// <summary>
        /// Returns a swap to the controlsPage1 list. It uses SwapUIState, not the PushUIState that
        /// startup uses to open Controls.
        /// </summary>
        internal sealed class SwapToPage1Action : FSharpFunc<FUnit, GlobalEffect>
        {
            internal SwapToPage1Action()
            {
            }

            public override GlobalEffect Invoke(FUnit unitVar0)
            {
                return GlobalEffect.NewSwapUIState(controlsPage1);
            }
        }

        /// <summary>
        /// Returns PopUIState on every invocation.
        /// </summary>
        internal sealed class PopStateOnClick : FSharpFunc<FUnit, GlobalEffect>
        {
            internal PopStateOnClick()
            {
            }

            public override GlobalEffect Invoke(FUnit unitVar0)
            {
                return GlobalEffect.PopUIState;
            }
        }

        /// <summary>
        /// Returns a swap to the controls list, the counterpart of SwapToPage1Action.
        /// </summary>
        internal sealed class SwapToControlsAction : FSharpFunc<FUnit, GlobalEffect>
        {
            internal SwapToControlsAction()
            {
            }

            public override GlobalEffect Invoke(FUnit unitVar0)
            {
                return GlobalEffect.NewSwapUIState(controls);
            }
        }

        /// <summary>
        /// Returns PopUIState on every invocation.
        /// </summary>
        internal sealed class PopStateOnCancel : FSharpFunc<FUnit, GlobalEffect>
        {
            internal PopStateOnCancel()
            {
            }

            public override GlobalEffect Invoke(FUnit unitVar0)
            {
                return GlobalEffect.PopUIState;
            }
        }

        /// <summary>
        /// Returns ExitUIState rather than PopUIState.
        /// </summary>
        internal sealed class PopStateOnExit : FSharpFunc<FUnit, GlobalEffect>
        {
            internal PopStateOnExit()
            {
            }

            public override GlobalEffect Invoke(FUnit unitVar0)
            {
                // Leaving the pause screen also resumes the game.
                return GlobalEffect.ExitUIState;
            }
        }

        internal sealed partial class EmptyAction : FSharpFunc<FUnit, GlobalEffect>
        {
            /// <summary>
            /// Returns PopUIState on every invocation.
            /// </summary>
            internal EmptyAction()
            {
            }

            public override GlobalEffect Invoke(FUnit unitVar0)
            {
                return GlobalEffect.PopUIState;
            }
        }
    }
}
