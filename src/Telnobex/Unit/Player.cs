/*
 * Defines three units the world can hold: a friendly mothership that flies, takes damage, queues
 * builds and shows rally points, plus two neutral decorations, a text billboard and a short-lived
 * arrow indicator. The mothership keeps its state in one MothershipCore value. Each mutator
 * replaces that value, either by rebuilding it or through Aether lenses, while per-tick logic
 * lives in MothershipCoreModule and helper function objects. Update hands back a function to run
 * later rather than changing state itself. The billboard and the indicator ignore commands and
 * damage, and they throw when asked for UI info.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using App.Spawning;
using C = Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>;
using Color = Microsoft.Xna.Framework.Color;
using IUnit = Telnobex.DomainTypes.IUnit;
using IProducer = Telnobex.DomainTypes.IProducer;
using IWorld = Telnobex.DomainTypes.IWorld;
using IContext = Telnobex.DomainTypes.IContext;
using Tag = Telnobex.DomainTypes.Tag;
using Team = Telnobex.DomainTypes.Team;
using Selection = Telnobex.DomainTypes.Selection;
using AbilityGroup = Telnobex.DomainTypes.AbilityGroup;
using UnitUIInfo = Telnobex.DomainTypes.UnitUIInfo;
using BuildQueueTask = Telnobex.DomainTypes.BuildQueueTask;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using Ability = Telnobex.Common.DomainTypes.Ability;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using Settings = Telnobex.Common.DomainTypes.Settings;
using Renderer = Telnobex.Presentation.Renderer;
using Sprite = Telnobex.Presentation.DomainTypes.Sprite;
using SpriteTarget = Telnobex.Presentation.DomainTypes.SpriteTarget;
using SpriteImage = Telnobex.Presentation.DomainTypes.SpriteImage;
using Text = Telnobex.Presentation.DomainTypes.Text;

namespace Telnobex.Unit {
	/// <summary>
	/// Each mutator below assigns a whole new MothershipCore to core instead of editing fields of
	/// the existing one.
	/// </summary>
	[Serializable]
	public class Mothership : IUnit, IProducer {
		internal IWorld world;
		internal MothershipCore core;
		internal Microsoft.Xna.Framework.Graphics.Texture2D arrow;
		/// <summary>
		/// Animation phase for the rally arrows. Render passes 1 - pulse to the rally drawers, and
		/// pulse is advanced only by the function that Update returns.
		/// </summary>
		internal double pulse;
		/// <summary>
		/// Starts idle with 500 hit points, an empty build queue of five slots and no rally points.
		/// </summary>
		public Mothership(IWorld world, Vec pos) {
			this.world = world;
			arrow = world.ResourceManager.Texture("Arrow");
			// idleImpl is invoked with null, which is how F# unit is passed, to get the starting
			// state machine. The two nulls after the build queue are the empty rally target and
			// worker rally options, since F# None is represented as null.
			core = new MothershipCore(MothershipAI.idleImpl.Invoke(null), 500,
				new Behavior.DomainTypes.FlyingBody(this, pos, Behavior.DomainTypes.Detail.Dest.Stop, 0.0, null, 20.0, 0.0, 40.0, 0.0, 2.0, 40.0, Vec.Zero, false),
				new Behavior.DomainTypes.BuildQueue(FSharpList<BuildQueueTask>.Empty, 0.0, 5), null, null,
				new Presentation.DomainTypes.SpinningActor(1.0, 0.0, world.ResourceManager.Texture("Mothership")), Component.Queue.empty);
		}
		/// <summary>
		/// The unit is dead once hit points reach zero or below, so a hit that drives them negative
		/// still counts.
		/// </summary>
		public override bool Dead => core.hitPoints <= 0;
		public override Vec Pos {
			get => core.flyingBody.pos;
			set {
				// Composes a lens from the core's body to the body's position. Setting Pos
				// therefore writes only core.flyingBody.pos and carries the rest of the body and
				// core unchanged into the new value.
				var lens = Aether.Compose.Lens.op_GreaterMinusGreater<Behavior.DomainTypes.FlyingBody, Vec, MothershipCore>(Aether.Compose.Lens.Lens, Behavior.FlyingBody.pos)
					.Invoke(MothershipCoreModule.body);
				core = Aether.Optic.Set.op_HatEquals<MothershipCore, Vec>(Aether.Optic.Set.Set, lens).Invoke(value).Invoke(core);
			}
		}
		public override double Range => 0;
		public override double SpotRange => 500;
		public override double VisionRange => 500;
		public override double Radius => core.flyingBody.radius;
		public override FSharpSet<DomainTypes.Tag> Tags => new FSharpSet<DomainTypes.Tag>(
			ListModule.OfSeq(new[] { DomainTypes.Tag.Collidable, DomainTypes.Tag.Storage }));
		public override void Command(IContext ctx, Tuple<AbilityScheduling, Ability, Vec> command) {
			// A handler is built on every call from an immediate-ability test and a performer
			// bound to this context, world and unit. It turns the command into a core-to-core
			// function, which is then applied to the current core.
			FSharpFunc<Ability, bool> accepts = new MothershipAiStatics.ImmediateAbilityTest();
			FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<MothershipCore, MothershipCore>>> execute = new MothershipAiStatics.AbilityPerformer(ctx, world, this);
			FSharpFunc<Tuple<AbilityScheduling, Ability, Vec>, FSharpFunc<MothershipCore, MothershipCore>> handler = new MothershipAiStatics.AbilityTupleCommand(accepts, execute);
			core = handler.Invoke(command).Invoke(core);
		}
		public override C Update(IContext ctx) {
			var world = this.world;
			// The new core is computed now but only stored (with the pulse advanced) when the
			// returned function runs, so until then this unit still reports its old state.
			var core = MothershipCoreModule.update(ctx, world, this, this.core);
			return new MothershipAiStatics.MothershipTickUpdate(this, ctx, core);
		}
		public override void Render(Renderer renderer, Settings settings, DomainTypes.Selection selection) {
			renderer.sprites.Add(new Sprite(
				SpriteTarget.NewWorld((core.flyingBody.pos, Geometry.Vec.xy(Radius * 2))),
				core.spinningActor.Rotation,
				Unit.color(selection, this),
				0.5f,
				SpriteImage.NewTexture(core.spinningActor.Texture)));
			// The build indicator is drawn at Pos from the current build orders.
			Detail.renderBuildIndicator(renderer, core.buildOrders, Pos);

			if(settings.debugMode)
				Behavior.FlyingBody.render(renderer, core.flyingBody);
			// Rally markers appear only while this mothership is in the current selection. Each
			// marker is drawn only if its option holds a target, because OptionModule.Iterate
			// skips None.
			if (MothershipAiStatics.Contains<IUnit>(this, selection.unitList)) {
				OptionModule.Iterate(new MothershipAiStatics.RallyPointDrawer(renderer, 1 - pulse, arrow, Pos), core.rallyTarget);
				OptionModule.Iterate(new MothershipAiStatics.WorkerRallyPointDrawer(renderer, 1 - pulse, arrow, Pos), core.workerRally);
			}
		}
		public override Team Team => Team.Friendly;
		/// <summary>
		/// Rebuilds the core with only hitPoints changed. The value is not clamped, so hit points
		/// can go below zero, which Dead treats as dead.
		/// </summary>
		public override void Damage(int amount) => core = new MothershipCore(core.stateMachine, core.hitPoints - amount, core.flyingBody, core.buildOrders, core.rallyTarget, core.workerRally, core.spinningActor, core.unitQueue);
		public override void OnDeath(IContext ctx) {
			// Death particles use the unit's secondary colour, and each one is handed to
			// ctx.Yield.
			Presentation.Particle.death(world.ResourceManager, ctx.Random, Pos, Radius, Unit.color2(this))
				.ToList().ForEach(ctx.Yield);
		}
		public Behavior.DomainTypes.Detail.Dest Dest => core.flyingBody.dest;
		public double Rotation => core.flyingBody.rotation;
		public override FSharpOption<DomainTypes.AbilityGroup> AbilityGroup => FSharpOption<DomainTypes.AbilityGroup>.Some(DomainTypes.AbilityGroup.ProductionGroup);
		/// <summary>
		/// The health gauge compares current hit points with a fixed maximum of 500, the
		/// constructor's starting value. The Bind over Some(unit) runs FirstBuildTaskSelector once
		/// and uses its option result as that field.
		/// </summary>
		public override UnitUIInfo UIInfo => new UnitUIInfo(
			"Mothership",
			FSharpOption<Gauge<int, int>>.Some(new Gauge<int, int>(core.hitPoints, 500)),
			null,
			OptionModule.Bind(new MothershipAiStatics.FirstBuildTaskSelector(this), FSharpOption<Microsoft.FSharp.Core.Unit>.Some(null)),
			core.spinningActor.Texture,
			1.5,
			core.spinningActor.Rotation);
		/// <summary>
		/// The constructor sets the maximum to five, so builds are accepted while fewer than five
		/// tasks are queued. A full queue reports unavailable rather than growing.
		/// </summary>
		bool IProducer.Available => core.buildOrders.tasks.Length < core.buildOrders.max;
		/// <summary>
		/// Applies BuildTaskCapture to the core's build queue through the buildQueue lens, which
		/// yields a new core holding the changed queue.
		/// </summary>
		void IProducer.Build(BuildQueueTask task) => core = Aether.Optic.Map.op_HatPercent<MothershipCore, Behavior.DomainTypes.BuildQueue>(Aether.Optic.Map.Map, MothershipCoreModule.buildQueue)
			.Invoke(new MothershipAiStatics.BuildTaskCapture(task)).Invoke(core);
		/// <summary>
		/// Returns the refund for the cancelled task. BuildQueue.cancel yields the new queue and an
		/// optional task. A null task (None, nothing cancelled) gives 0, and the queue is still
		/// replaced with the one returned.
		/// </summary>
		int IProducer.Cancel() {
			var (queue, task) = Behavior.BuildQueue.cancel(core.buildOrders);
			core = new MothershipCore(core.stateMachine, core.hitPoints, core.flyingBody, queue, core.rallyTarget, core.workerRally, core.spinningActor, core.unitQueue);
			return task == null ? 0 : Behavior.BuildQueueTask.cost(task.Value);
		}
		bool IProducer.IsProducing => !core.buildOrders.tasks.IsEmpty;
	}
	[Serializable]
	public partial class Billboard : IUnit {
		/// <summary>
		/// A fixed text label: it never dies, takes no damage, ignores commands, updates to nothing
		/// and exists only to draw its message.
		/// </summary>
		internal string message;
		internal Microsoft.Xna.Framework.Graphics.SpriteFont font;
		internal Vec position;
		public Billboard(IWorld world, Vec pos, string message) {
			this.message = message;
			font = world.ResourceManager.Font("Glass Gauge");
			position = pos;
		}
		public override Vec Pos { get => position; set => position = value; }
		public override double Radius => 50;
		public override bool Dead => false;
		public override FSharpSet<DomainTypes.Tag> Tags => new FSharpSet<DomainTypes.Tag>(ListModule.Empty<DomainTypes.Tag>());
		public override void Command(IContext _context, Tuple<AbilityScheduling, Ability, Vec> _action) {
		}
		public override Team Team => Team.Neutral;
		public override double Range => 0;
		public override double SpotRange => 0;
		public override double VisionRange => 0;
		public override void Damage(int amount) {
		}
		public override void OnDeath(IContext ctx) {
		}
		/// <summary>
		/// Throws instead of returning info, so callers must only ask for UIInfo on selectable
		/// units.
		/// </summary>
		public override UnitUIInfo UIInfo => throw new Exception("not selectable");
		public override FSharpOption<DomainTypes.AbilityGroup> AbilityGroup => default;
		public override C Update(IContext ctx) => FuncConvert.FromAction(() => {
		});
		public override void Render(Renderer renderer, Settings _settings, DomainTypes.Selection selection) {
			// The second copy is offset by one unit on each axis and drawn in half-transparent
			// black at depth 0.59, against 0.6 for the white text, giving a drop shadow.
			var target2 = SpriteTarget.NewWorld((Pos + Geometry.Vec.xy(1), Geometry.Vec.xy(Radius * 2)));
			renderer.texts.Add(new Text(message, SpriteTarget.NewWorld((Pos, Geometry.Vec.xy(Radius * 2))), font, Color.White, 0.6f, 1f));
			renderer.texts.Add(new Text(message, target2, font, Color.Black * 0.5f, 0.59f, 1f));
		}
	}
	/// <summary>
	/// A short-lived marker. prog counts up by the frame time, and the indicator kills itself once
	/// prog passes 0.5, after which Dead is true.
	/// </summary>
	[Serializable]
	public class Indicator : IUnit {
		internal IWorld world;
		internal Microsoft.Xna.Framework.Graphics.Texture2D arrow;
		internal double prog;
		internal bool alive;
		internal Vec position;
		public Indicator(IWorld world, Vec pos) {
			this.world = world;
			arrow = world.ResourceManager.Texture("Arrow");
			alive = true;
			position = pos;
		}
		public override double Range => 0;
		public override double VisionRange => 0;
		public override double SpotRange => 0;
		public override bool Dead => !alive;
		public override FSharpSet<DomainTypes.Tag> Tags => new FSharpSet<DomainTypes.Tag>(
			ListModule.Empty<DomainTypes.Tag>());
		public override Vec Pos { get => position; set => position = value; }
		public override void Command(IContext _context, Tuple<AbilityScheduling, Ability, Vec> _action) {
		}
		/// <summary>
		/// prog and alive change only when the caller runs the returned action. For example, with
		/// Dt of 0.2 per run, prog reaches 0.6 on the third run, and that run kills the indicator.
		/// </summary>
		public override C Update(IContext ctx) => FuncConvert.FromAction(() => {
			var x = ctx.Dt;
			prog += x;
			if (prog > 0.5) {

				Kill();
			}
		});
		public override double Radius => 0;
		public override void Render(Renderer renderer, Settings _settings, DomainTypes.Selection selection) {
			// width is 30 and offset runs from 0 at spawn to 1 when the indicator dies. Each loop
			// pass draws one arrow on each side, and both slide toward Pos.
			var width = 10d * 3;
			var offset = prog / 0.5;
			foreach (var i in Enumerable.Range(0, 4)) {
				// This local hides the field. It is the arrow's place in a 30-unit cycle, shifted
				// 10 per i and wrapped by %. For example, at field prog 0.25, offset is 0.5, so i
				// = 0 gives 15; the left arrow sits at x = 15 - 15 - 24 = -24 and the right one at
				// 15 - 15 + 24 = 24.
				var prog = (offset * width + i * (width / 3)) % width;
				// Left arrows move from x -39 to -9 as the cycle place rises and are turned -45
				// degrees. Brightness is sin(pi * place / 30), so it is 1 mid-cycle and fades to 0
				// at both ends.
				renderer.sprites.Add(new Sprite(
					SpriteTarget.NewWorld((Pos + Geometry.DomainTypes.vec(prog - width / 2 - width * 0.8, 0), Geometry.Vec.xy(10))),
					-45d / 180 * global::Common.Pi,
					Color.Gold * (float)Math.Sin(global::Common.Pi * (prog / width)),
					0.7f,
					SpriteImage.NewTexture(arrow)));
				// This is the mirror image on the right, at x = 39 - place and turned a further
				// 180 degrees.
				renderer.sprites.Add(new Sprite(
					SpriteTarget.NewWorld((Pos + Geometry.DomainTypes.vec(width / 2 - prog + width * 0.8, 0), Geometry.Vec.xy(10))),
					(-45d + 180) / 180 * global::Common.Pi,
					Color.Gold * (float)Math.Sin(global::Common.Pi * (prog / width)),
					0.7f,
					SpriteImage.NewTexture(arrow)));
			}
		}
		public override Team Team => Team.Neutral;
		public override void Damage(int amount) {
		}
		public override void OnDeath(IContext ctx) {
			// Gold particles with a radius of 25 are each handed to ctx.Yield.
			Presentation.Particle.death(world.ResourceManager, ctx.Random, Pos, 25, Color.Gold)
				.ToList().ForEach(ctx.Yield);
		}
		public override FSharpOption<DomainTypes.AbilityGroup> AbilityGroup => default;
		public override UnitUIInfo UIInfo => throw new Exception("not selectable");
		/// <summary>
		/// Kill only flips alive, so Dead becomes true but nothing else changes here.
		/// </summary>
		public void Kill() => alive = false;
	}
}
