/*
 * Holds one level's state (map, units, human player, particles, display settings and a script
 * state machine) and advances and draws it. The game calls Update on unpaused frames. Player
 * commands are spread over the selected units, the unit quad tree is rebuilt, units act, and units
 * are regrouped by whether they are dead. Then the script sequence runs, new particles join the
 * system, fog is recomputed, and the script's GlobalEffects go back to the caller. Spatial queries
 * use quadTreeCache, which is rebuilt each step and extended by Add. Every public and interface
 * member calls FailInit if used before initCounter reaches 1 at the end of the constructor.
 */
namespace Telnobex
{
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Data.UnitSystems.SI.UnitNames;
    using Microsoft.FSharp.Linq.RuntimeHelpers;
    using Microsoft.FSharp.Linq;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;
    using System.Drawing;
    using Microsoft.Xna.Framework.Content;
    /// <summary>
    ///  Primary implementation of the {IWorld}.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    [global::System.Serializable]
    public class World : DomainTypes.IWorld
    {
        internal global::Telnobex.Presentation.DomainTypes.IResourceManager resourceManager;
        internal DomainTypes.WorldMap map;
        /// <summary>
        /// A reference cell pointing at this world, filled right after creation; IWorld.Selection
        /// reads the player through it.
        /// </summary>
        internal global::Microsoft.FSharp.Core.FSharpRef<global::Telnobex.World> @this;
        /// <summary>
        /// Runs the level script, built in the constructor from script combined after waitOnce.
        /// </summary>
        internal global::Telnobex.Behavior.StateMachine.StateMachineManager<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect> stateMachine;
        /// <summary>
        /// All units, in the order Add appended them until updateUnits regroups them.
        /// </summary>
        internal global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit> units;
        internal global::Telnobex.Presentation.ParticleSystem particleSystem;
        internal DomainTypes.CommonTextures commonTextures;
        internal global::Telnobex.Common.DomainTypes.Settings settings;
        internal global::Telnobex.HumanPlayer humanPlayer;
        /// <summary>
        /// Spatial index over units. It is rebuilt from units at each step before units update and
        /// extended by Add in between, so the positions it holds are those of the last rebuild.
        /// </summary>
        internal global::Telnobex.Geometry.DomainTypes.QuadTree<DomainTypes.IUnit> quadTreeCache;
        /// <summary>
        /// IsLocked reports a unit as locked when it is a key here; values are never read by the
        /// code shown.
        /// </summary>
        internal global::System.Collections.Generic.Dictionary<DomainTypes.IUnit, DomainTypes.IUnit> locked;
        /// <summary>
        /// 0 until the constructor's last line sets it to 1; members check it and call FailInit
        /// below 1.
        /// </summary>
        internal int initCounter;
        /// <summary>
        /// A world without a script runs the empty one.
        /// </summary>
        public World(global::Telnobex.Presentation.DomainTypes.IResourceManager rm, DomainTypes.WorldMap map)
            : this(rm, map, new global::App.Spawning.ScriptClosures.DelayedStateMachine(new global::App.Spawning.ScriptClosures.EmptyStateMachineFactory()))
        {
        }
        /// <summary>
        /// script receives this world when the manager is built and returns the level's state
        /// machine.
        /// </summary>
        public World(global::Telnobex.Presentation.DomainTypes.IResourceManager rm, DomainTypes.WorldMap map, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.World, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>> script)
        {
            // The self cell starts empty and points at this on the next lines, before any member
            // can read it.
            @this = new global::Microsoft.FSharp.Core.FSharpRef<global::Telnobex.World>(null);
            resourceManager = rm;
            this.map = map;
            @this.contents = this;
            // The script starts at the world's first step, once the world is whole, so what a level
            // sets up after construction (units, camera) comes first.
            stateMachine = new global::Telnobex.Behavior.StateMachine.StateMachineManager<global::Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>(global::Telnobex.Behavior.StateMachine.Detail.combine<global::Telnobex.World, ScriptState, GlobalEffect, global::Microsoft.FSharp.Core.Unit>(global::Telnobex.Behavior.StateMachine.waitOnce<global::Telnobex.World, ScriptState, GlobalEffect>(), script).Invoke(this));
            units = global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit>.Empty;
            particleSystem = new global::Telnobex.Presentation.ParticleSystem();
            commonTextures = makeCommonTextures(rm);
            // renderPointer is on; hideFog, showGrid, debugMode and showConsole are off, so fog is
            // drawn.
            settings = new global::Telnobex.Common.DomainTypes.Settings(true, false, false, false, false);
            humanPlayer = new global::Telnobex.HumanPlayer(map);
            quadTreeCache = createUnitQuadTree();
            locked = new global::System.Collections.Generic.Dictionary<DomainTypes.IUnit, DomainTypes.IUnit>();
            // Set last, so any member access during construction fails through FailInit.
            initCounter = 1;
        }
        /// <summary>
        /// The game reads this for rendering and replaces the whole record for each toggle.
        /// </summary>
        public global::Telnobex.Common.DomainTypes.Settings Settings
        {
            get
            {
                if (initCounter < 1)
                {
                   global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                else
                {
                    
                }
                return settings;
            }
            set
            {
                if (initCounter < 1)
                {
                   global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                else
                {
                    
                }
                settings = value;
            }
        }
        public global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit> Units
        {
            get
            {
                if (initCounter < 1)
                {
                   global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                else
                {
                    
                }
                return units;
            }
        }
        public global::Telnobex.HumanPlayer HumanPlayer
        {
            get
            {
                if (initCounter < 1)
                {
                   global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                else
                {
                    
                }
                return humanPlayer;
            }
        }
        public DomainTypes.WorldMap Map
        {
            get
            {
                if (initCounter < 1)
                {
                   global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                else
                {
                    
                }
                return map;
            }
        }
        /// <summary>
        /// Runs EffectProcessor over this world and effect and collects every GlobalEffect it
        /// yields into a list at once, so the whole effect is processed during this call.
        /// </summary>
        public global::Microsoft.FSharp.Collections.FSharpList<GlobalEffect> Apply(DomainTypes.Effect  effect)
        {
            if (initCounter < 1)
            {
               global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            else
            {
                
            }
            int count = default(int);
            return global::Microsoft.FSharp.Collections.SeqModule.ToList<GlobalEffect>(new global::App.Spawning.ScriptClosures.EffectProcessor(this, effect, null, null, count, null, null, null, 0, null));
        }
        /// <summary>
        /// Pairs each selected unit with its own order derived from command through
        /// AbilityTargetResolver. The sequence is lazy, and Update forces it once with ToList
        /// before applying the orders.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<global::System.Tuple<DomainTypes.IUnit, global::System.Tuple<global::Telnobex.Common.DomainTypes.AbilityScheduling, global::Telnobex.Common.DomainTypes.Ability, global::Telnobex.Geometry.DomainTypes.Vec>>> Formation(global::System.Tuple<global::Telnobex.Common.DomainTypes.AbilityScheduling, global::Telnobex.Common.DomainTypes.Ability, global::Telnobex.Geometry.DomainTypes.Vec> command)
        {
            if (initCounter < 1)
            {
               global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            else
            {
                
            }
            // The squad centre is computed at most once per command, and only if a resolver asks
            // for it; it is then shared across all the selected units.
            global::System.Lazy<global::Telnobex.Geometry.DomainTypes.Vec> pathToPos = global::Microsoft.FSharp.Control.LazyExtensions.Create<global::Telnobex.Geometry.DomainTypes.Vec>(new global::App.Spawning.ScriptClosures.SquadCenterGetter(this));
            return global::Microsoft.FSharp.Collections.SeqModule.Map<DomainTypes.IUnit, global::System.Tuple<DomainTypes.IUnit, global::System.Tuple<global::Telnobex.Common.DomainTypes.AbilityScheduling, global::Telnobex.Common.DomainTypes.Ability, global::Telnobex.Geometry.DomainTypes.Vec>>>(new global::App.Spawning.ScriptClosures.AbilityTargetResolver(this, command, pathToPos), humanPlayer.self.selection.unitList);
        }
        /// <summary>
        /// Only rebuilds the index and updates units; there are no commands, script, particles or
        /// fog.
        /// </summary>
        public void TestOnlyUpdate(DomainTypes.IContext ctx)
        {
            global::Telnobex.World @this = this;
            if (initCounter < 1)
            {
               global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            else
            {
                
            }
            @this.updateCache();
            @this.updateUnits(ctx);
        }
        /// <summary>
        /// The frame step: the player's commands this frame (world positions) go to the selected
        /// units through Formation, then units, script and effects, particles and fog advance; the
        /// GlobalEffects come back for the game to reduce.
        /// </summary>
        public global::Microsoft.FSharp.Collections.FSharpList<GlobalEffect> Update(double dt, global::Telnobex.Common.DomainTypes.IRandom random, global::Microsoft.FSharp.Collections.FSharpList<global::System.Tuple<global::Telnobex.Common.DomainTypes.AbilityScheduling, global::Telnobex.Common.DomainTypes.Ability, global::Telnobex.Geometry.DomainTypes.Vec>> actions)
        {
            if (initCounter < 1)
            {
               global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            // One context per step, built from dt, the random source and the showConsole setting.
            // Orders, unit updates and the script all share it and the particles it collects.
            global::Telnobex.Unit.Context ctx = new global::Telnobex.Unit.Context(dt, random, settings.showConsole);
            foreach (var action in actions)
            {
                // The orders are listed first, so targets are resolved against the selection
                // before any order is applied.
                foreach (var order in global::Microsoft.FSharp.Collections.SeqModule.ToList(Formation(action)))
                {
                    new global::App.Spawning.ScriptClosures.UnitCommandApplier(ctx, order.Item2).Invoke(order.Item1);
                }
                // AbilityIndicatorColor may yield no colour, and then no indicator is emitted for
                // this command.
                global::Microsoft.FSharp.Core.OptionModule.Iterate(new global::App.Spawning.ScriptClosures.MoveIndicatorEmitter(this, ctx), new global::App.Spawning.ScriptClosures.AbilityIndicatorColor().Invoke(action));
            }
            // The index is rebuilt after the commands and before units move, so unit queries this
            // step see start-of-step positions plus any units added with Add.
            updateCache();
            updateUnits(ctx);
            // The script sequence is forced here, after the unit update, so it runs against this
            // step's unit changes; it also receives the raw commands.
            var effects = global::Microsoft.FSharp.Collections.SeqModule.ToList<GlobalEffect>(new global::App.Spawning.ScriptClosures.ScriptUpdateSequence(this, dt, actions, ctx, null, null, null, 0, null));
            // Particles spawned through the context this step are appended before the system
            // advances, so they get their first update in the same step.
            particleSystem.particles = global::Microsoft.FSharp.Core.Operators.op_Append(particleSystem.particles, global::Microsoft.FSharp.Collections.ListModule.OfSeq(ctx.particles));
            particleSystem.Update(new global::Telnobex.Common.DomainTypes.UpdateInfo(dt, random));
            // Fog is recomputed from units after the death regrouping.
            global::Telnobex.Environment.WorldMap.updateFog(units, map);
            return effects;
        }
        /// <summary>
        /// The renderer's resolution and camera are set first because every later draw goes through
        /// them; the map comes first, then visible units with their minimap marks, then particles.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new[] {1, 1})]
        public void Render(global::Telnobex.Presentation.Renderer renderer, global::Telnobex.Common.DomainTypes.VecI resolution)
        {
            if (initCounter < 1)
            {
               global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            else
            {
                
            }
            global::Telnobex.Presentation.DomainTypes.Camera cam = humanPlayer.self.camera;
            renderer.setResolution(resolution);
            renderer.camera = cam;
            // The world rectangle under the whole screen, from (0,0) to resolution, limits what
            // the map draws.
            global::System.Tuple<global::Telnobex.Geometry.DomainTypes.Vec, global::Telnobex.Geometry.DomainTypes.Vec> visibleRect = global::Telnobex.Presentation.Camera.screenToWorldRect(new global::Telnobex.Common.DomainTypes.VecI(0, 0), resolution, resolution, humanPlayer.self.camera);
            DomainTypes.WorldMap worldMap = map;
            global::Telnobex.Environment.WorldMap.render(renderer, visibleRect.Item1, visibleRect.Item2, settings, worldMap);
            global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit> x = units;
            // Walks the F# list cell by cell: only the empty list's tail is null, so the loop
            // stops after the last element and draws nothing for an empty list.
            global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit> _unitsTail = x.TailOrNull;
            while (_unitsTail != null)
            {
                DomainTypes.IUnit unit = x.HeadOrDefault;
                // A unit that fails isUnitVisible gets neither a sprite nor a minimap mark.
                if (global::Telnobex.Environment.World.isUnitVisible(unit, this))
                {
                   DomainTypes.IUnit shownUnit = unit;
                   global::Telnobex.Presentation.Renderer unitRenderer = renderer;
                   global::Telnobex.Common.DomainTypes.Settings unitSettings = settings;
                   DomainTypes.Selection selection = humanPlayer.self.selection;
                   shownUnit.Render(unitRenderer, unitSettings, selection);
                   global::Telnobex.Presentation.Renderer renderer_ = renderer;
                   global::Telnobex.Common.DomainTypes.VecI drawElementArg000 = global::Telnobex.Environment.WorldMap.Detail.worldToMap(unit.Pos);
                   // The minimap mark is the radius over 16, truncated; radius 40 gives a 2 by 2
                   // mark, and any radius under 16 gives 0.
                   int tmp = ((int)((double)unit.Radius / 16d));
                   global::Telnobex.Common.DomainTypes.VecI drawElementArg000_ = new global::Telnobex.Common.DomainTypes.VecI(tmp, tmp);
                   float drawElementArg001 = 0.75f;
                   DomainTypes.Selection minimapSelection = humanPlayer.self.selection;
                   renderer_.DrawMinimap(drawElementArg000, drawElementArg000_, drawElementArg001, global::Telnobex.Unit.Unit.color(minimapSelection, unit));
                }
                x = _unitsTail;
                _unitsTail = x.TailOrNull;
            }
            // Particles are drawn after the units.
            particleSystem.Render(renderer);
        }
        /// <summary>
        /// Adds the unit both to the list and to the current index, so Find sees it before the next
        /// rebuild.
        /// </summary>
        public void Add(DomainTypes.IUnit unit)
        {
            if (initCounter < 1)
            {
               global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            else
            {
                
            }
            // Appending copies the whole list, so each Add costs time in proportion to the unit
            // count.
            units = global::Microsoft.FSharp.Core.Operators.op_Append<DomainTypes.IUnit>(units, global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit>.Cons(unit, global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit>.Empty));
            quadTreeCache.quadTreeRect.Add(new global::Telnobex.Geometry.DomainTypes.QuadTreeContainer<DomainTypes.IUnit>(unit, global::Telnobex.Geometry.Circle.boundingRectangleF(unit.Pos, unit.Radius)));
        }
        #region DomainTypes.IWorld Members
        /// <summary>
        /// Candidates from the quad tree's circle search are checked again with
        /// UnitInRangePredicate on pos and radius.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new[] {1, 1})]
        global::System.Collections.Generic.IEnumerable<DomainTypes.IUnit> DomainTypes.IWorld.Find(global::Telnobex.Geometry.DomainTypes.Vec pos, double radius)
        {
            if (initCounter < 1)
            {
               global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            else
            {
                
            }
            return global::Microsoft.FSharp.Collections.SeqModule.Filter<DomainTypes.IUnit>(new global::App.Spawning.ScriptClosures.UnitInRangePredicate(pos, radius), global::Telnobex.Geometry.QuadTree.findInCircle<DomainTypes.IUnit>(pos, radius, quadTreeCache));
        }
        global::Telnobex.Presentation.DomainTypes.IResourceManager DomainTypes.IWorld.ResourceManager
        {
            get
            {
                if (initCounter < 1)
                {
                   global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                else
                {
                    
                }
                return resourceManager;
            }
        }
        DomainTypes.WorldMap DomainTypes.IWorld.Map
        {
            get
            {
                if (initCounter < 1)
                {
                   global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                else
                {
                    
                }
                return map;
            }
        }
        /// <summary>
        /// Looks the unit up as a dictionary key, so it depends on the unit type's equality and
        /// hash.
        /// </summary>
        bool DomainTypes.IWorld.IsLocked(DomainTypes.IUnit unit)
        {
            if (initCounter < 1)
            {
               global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            else
            {
                
            }
            return locked.ContainsKey(unit);
        }
        /// <summary>
        /// Returns the quad tree's rectangle query with no second check; rect is two corner points.
        /// </summary>
        global::System.Collections.Generic.IEnumerable<DomainTypes.IUnit> DomainTypes.IWorld.FindInRect(global::System.Tuple<global::Telnobex.Geometry.DomainTypes.Vec, global::Telnobex.Geometry.DomainTypes.Vec> rect)
        {
            if (initCounter < 1)
            {
               global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
            }
            else
            {
                
            }
            return global::Telnobex.Geometry.QuadTree.find<DomainTypes.IUnit>(rect.Item1, rect.Item2, quadTreeCache);
        }
        /// <summary>
        /// Reads the player through the self cell with CheckThis, which fails if the cell is still
        /// empty.
        /// </summary>
        DomainTypes.Selection DomainTypes.IWorld.Selection
        {
            get
            {
                if (initCounter < 1)
                {
                   global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                else
                {
                    
                }
                global::Telnobex.HumanPlayer player = global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.CheckThis<global::Telnobex.World>(@this.contents).HumanPlayer;
                return player.self.selection;
            }
        }
        DomainTypes.CommonTextures DomainTypes.IWorld.CommonTextures
        {
            get
            {
                if (initCounter < 1)
                {
                   global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                else
                {
                    
                }
                return commonTextures;
            }
        }
        #endregion
        /// <summary>
        /// Loads four textures and the Glass Gauge font by name; the argument order decides which
        /// slot each one fills.
        /// </summary>
        internal static DomainTypes.CommonTextures makeCommonTextures(global::Telnobex.Presentation.DomainTypes.IResourceManager rm)
        {
            Texture2D flightIndicator = rm.Texture("Flight-Indicator");
            Texture2D fist = rm.Texture("Fist");
            return new DomainTypes.CommonTextures(
              flightIndicator,
              rm.Texture("Vision-Indicator"),
              fist,
              rm.Texture("Armor-Indicator"),
              rm.Font("Glass Gauge"));
        }
        /// <summary>
        /// Builds a new tree from the current units list, with UnitBoundsSelector giving each
        /// unit's bounds.
        /// </summary>
        internal global::Telnobex.Geometry.DomainTypes.QuadTree<DomainTypes.IUnit> createUnitQuadTree()
        {
            return global::Telnobex.Geometry.QuadTree.init<DomainTypes.IUnit>(new global::App.Spawning.ScriptClosures.UnitBoundsSelector(), units);
        }
        internal void updateCache()
        {
            global::Telnobex.World @this = this;
            quadTreeCache = @this.createUnitQuadTree();
        }
        /// <summary>
        /// Every unit updates in list order with the shared context. Units are then grouped by
        /// IsDeadPredicate and each group is passed to DeadUnitRemover. Groups come out in the
        /// order their flag first appears, and each group keeps its units' relative order.
        /// </summary>
        internal void updateUnits(DomainTypes.IContext ctx)
        {
            global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit> x = units;
            global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit> _unitsTail = x.TailOrNull;
            while (_unitsTail != null)
            {
                DomainTypes.IUnit unit = x.HeadOrDefault;
                // Update returns a function, which is invoked at once to perform this unit's step.
                unit.Update(ctx).Invoke(null);
                x = _unitsTail;
                _unitsTail = x.TailOrNull;
            }
            units = global::Microsoft.FSharp.Collections.ListModule.Collect<global::System.Tuple<bool, global::Microsoft.FSharp.Collections.FSharpList<DomainTypes.IUnit>>, DomainTypes.IUnit>(new global::App.Spawning.ScriptClosures.DeadUnitRemover(ctx), global::Microsoft.FSharp.Collections.ListModule.GroupBy<DomainTypes.IUnit, bool>(new global::App.Spawning.ScriptClosures.IsDeadPredicate(), units));
        }
    }
}
