/*
 * Builds the effects of a finished production task and draws a unit's build and rally-point
 * indicators. spawn picks the rally point by task kind and places the new unit 60 units from the
 * center toward it, or in a random direction when none is set. It returns a spawn effect carrying
 * an optional immediate move order, plus a completion notification. The two render methods add
 * sprites to the renderer; renderRallyPoint uses lfo to slide its arrows along the path.
 */
using System;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using MoveOrder = System.Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec>;
using Core = Microsoft.FSharp.Core;
using Collections = Microsoft.FSharp.Collections;
using Xna = Microsoft.Xna.Framework;

namespace Telnobex.Unit
{
	public static class Detail
	{
		public static Collections.FSharpList<DomainTypes.Effect> spawn(Common.DomainTypes.IRandom random, Vec center, Core.FSharpOption<Vec> rallyPoint, Core.FSharpOption<Vec> workerRallyPoint, DomainTypes.BuildQueueTask task)
		{
			Core.FSharpOption<Vec> location;
			// Workers use their own rally point; every other task uses the general one.
			if (task.Equals(DomainTypes.BuildQueueTask.Worker))
			{
				location = workerRallyPoint;
			}
			else
			{
				location = rallyPoint;
			}
			Vec rallyPoint1;
			Core.FSharpOption<Vec> location1;
			// A null option is F# None, so with no rally point the spawn direction comes from a
			// random angle, random.Float() times 2π.
			if (location == null)
			{
				rallyPoint1 = center + Geometry.Vec.rotate(random.Float() * global::Common.Pi * 2, Geometry.DomainTypes.vec(1.0, 0.0)) * 60.0;
			}
			else
			{
				location1 = location;
				rallyPoint1 = center + Geometry.Vec.normalize(location1.Value - center) * 60.0;
			}
			Vec spawnCenter = rallyPoint1;
			// Any task that is not Worker, Marine, Tank or Wraith falls through to Kami; Item1 is
			// the name shown in the notification.
			Tuple<string, DomainTypes.Spawn> t = task.IsWorker ? Tuple.Create("Worker", DomainTypes.Spawn.NewWorker(spawnCenter)) :
				(task.IsMarine ? Tuple.Create("Marine", DomainTypes.Spawn.NewMarine(spawnCenter, DomainTypes.Team.Friendly)) :
				(task.IsTank ? Tuple.Create("Tank", DomainTypes.Spawn.NewTank(spawnCenter, DomainTypes.Team.Friendly)) :
				(task.IsWraith ? Tuple.Create("Wraith", DomainTypes.Spawn.NewWraith(spawnCenter, DomainTypes.Team.Friendly)) :
				Tuple.Create("Kami", DomainTypes.Spawn.NewKami(spawnCenter, DomainTypes.Team.Friendly))))
			);
			
			DomainTypes.Spawn spawn = t.Item2;
			string building = t.Item1;
			// Some p maps to an immediate Move order to p and None stays None, so the spawn gets
			// an empty order list without a rally point.
			Core.FSharpOption<MoveOrder> moveOrder = FSharpPlus.Control.Map.Map<Vec, MoveOrder>(
				new Tuple<Core.FSharpOption<Vec>, Core.FSharpFunc<Vec, MoveOrder>>(location, new ImmediateMoveMapper()),
                null
            );
			// The spawn effect comes first, then an information notification at the spawn point,
			// such as "Tank production completed.".
			return Collections.FSharpList<DomainTypes.Effect>.Cons(DomainTypes.Effect.NewSpawn(spawn,
					Collections.SeqModule.ToList(FSharpPlus.Control.ToSeq.ToSeq<MoveOrder>(moveOrder, null))
				),
				Collections.FSharpList<DomainTypes.Effect>.Cons(DomainTypes.Effect.NewNotify(new DomainTypes.Notification(spawnCenter,
					Core.PrintfModule.PrintFormatToStringThen<string>(new Core.PrintfFormat<string, Core.Unit, string, string, string>("%P() production completed.", new object[] { building }, null)),
					DomainTypes.Severity.Information, true)), Collections.FSharpList<DomainTypes.Effect>.Empty)
			);
		}
		/// <summary>
		/// While something is being built: its progress as a bar, and under it one square per
		/// queue slot, filled for each queued task.
		/// </summary>
		public static void renderBuildIndicator(Presentation.Renderer renderer, Behavior.DomainTypes.BuildQueue queue, Vec pos)
		{
			Core.FSharpOption<double> ratio = Behavior.BuildQueue.completionRatio(queue);
			// Nothing is drawn while completionRatio returns None.
			if (ratio == null)
			{
				return;
			}
			Presentation.SolidBar.render(renderer, new Presentation.DomainTypes.SolidBar(ratio.Value, pos + Geometry.DomainTypes.vec(0.0, 40.0), 50.0, Xna.Color.Cyan));
			// The queue bar is 5 units wide per slot, so a max of 5 gives a width of 25.
			Presentation.DiscreteBar.render(renderer, new Presentation.DomainTypes.DiscreteBar(queue.tasks.Length, queue.max, pos + Geometry.DomainTypes.vec(0.0, 48.0), 5.0 * queue.max));
		}
		public static void renderRallyPoint(Presentation.Renderer renderer, Xna.Color color, double lfo, Xna.Graphics.Texture2D texture, Vec thisPos, Vec pos)
		{
			// The 60-unit ring around the unit is left out. For example, a distance of 100 gives a
			// rest of 40, a count of 4, and five arrows. A negative rest truncates to a count of
			// 0, which still draws one arrow.
			double restDistance = Geometry.Vec.distance(thisPos, pos) - 60.0;
			Vec dirNormalized = Geometry.Vec.normalize(pos - thisPos);
			double dirRadians = Geometry.Vec.atan(dirNormalized);
			int count = (int)(restDistance / 10.0);
			for (int i = 0; i <= count; i++)
			{
				Vec dirLfo = (i + lfo) * 10.0 * dirNormalized;
				Vec pos1 = pos - dirLfo;
				renderer.sprites.Add(new Presentation.DomainTypes.Sprite(Presentation.DomainTypes.SpriteTarget.NewWorld((pos1, Geometry.Vec.xy(5.0))), dirRadians - (45.0 / 180.0) * global::Common.Pi, color, 0.5f, Presentation.DomainTypes.SpriteImage.NewTexture(texture)));
			}
		}
		/// <summary>
		/// Function object that turns a position into an immediate Move order for spawn's option
		/// map.
		/// </summary>
		[Serializable]
		internal sealed class ImmediateMoveMapper : Core.FSharpFunc<Vec, MoveOrder>
		{
			internal ImmediateMoveMapper()
			{
			}
			public override MoveOrder Invoke(Vec pos) =>
				new MoveOrder(Common.DomainTypes.AbilityScheduling.Immediate, Common.DomainTypes.Ability.Move, pos);
		}
	}
}
