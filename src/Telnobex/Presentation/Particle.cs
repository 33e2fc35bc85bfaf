/*
 * Gives the behaviour of particles: advancing, drawing and expiry checks, plus generators that
 * build particles. update, render and dead switch on the union tag and pass the wrapped record to
 * a per-kind module. explosion and death build lazy sequences of new particles. Every renderer
 * only appends sprites to renderer.sprites, and each per-kind fade is driven by the particle's
 * remaining time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Graphics;
using UpdateInfo = Telnobex.Common.DomainTypes.UpdateInfo;
using IRandom = Telnobex.Common.DomainTypes.IRandom;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace Telnobex.Presentation {
  [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
  public static partial class Particle {
    // FUNCTIONS

    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1})]
    public static DomainTypes.Particle.Any update(UpdateInfo ctx, DomainTypes.Particle.Any @this) {
      // Tag 1 is Death, 2 MoveIndicator and 3 RallyIndicator; any other tag is cast as Simple.
      switch (@this.Tag) {
        case 1:
          var n = ((DomainTypes.Particle.Any.Death) @this).item;
          return DomainTypes.Particle.Any.NewDeath(Death.update(ctx, n));
        case 2:
          var mi = ((DomainTypes.Particle.Any.MoveIndicator) @this).item;
          return DomainTypes.Particle.Any.NewMoveIndicator(MoveIndicator.update(ctx, mi));
        case 3:
          // Rally indicators carry the MoveIndicator record type, so they advance through
          // MoveIndicator.update and are rewrapped in the RallyIndicator case.
          var @in = ((DomainTypes.Particle.Any.RallyIndicator) @this).item;
          return DomainTypes.Particle.Any.NewRallyIndicator(MoveIndicator.update(ctx, @in));
        default:
          var x = ((DomainTypes.Particle.Any.Simple) @this).item;
          return DomainTypes.Particle.Any.NewSimple(Simple.update(ctx, x));
      }
    }

    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1})]
    public static void render(Renderer renderer, DomainTypes.Particle.Any @this) {
      switch (@this.Tag) {
        case 1:
          Death.render(renderer, ((DomainTypes.Particle.Any.Death) @this).item);
          return;
        case 2:
          MoveIndicator.render(renderer, ((DomainTypes.Particle.Any.MoveIndicator) @this).item);
          return;
        case 3:
          RallyIndicator.render(renderer, ((DomainTypes.Particle.Any.RallyIndicator) @this).item);
          return;
        default:
          Simple.render(renderer, ((DomainTypes.Particle.Any.Simple) @this).item);
          return;
      }
    }

    /// <summary>
    /// Uses &lt;= rather than ==, so a particle whose timer has overshot below zero still counts as
    /// dead.
    /// </summary>
    public static bool dead(DomainTypes.Particle.Any @this) {
      switch (@this.Tag) {
        case 1:
          return ((DomainTypes.Particle.Any.Death) @this).item.deathRemaining <= 0.0;
        case 2:
          return ((DomainTypes.Particle.Any.MoveIndicator) @this).item.indicatorRemaining <= 0.0;
        case 3:
          return ((DomainTypes.Particle.Any.RallyIndicator) @this).item.indicatorRemaining <= 0.0;
        default:
          return ((DomainTypes.Particle.Any.Simple) @this).item.simpleRemaining <= 0.0;
      }
    }

    /// <summary>
    /// Returns an endless lazy sequence, so callers must bound it, as DeathSequence does with
    /// Take(20). Random values are drawn only during enumeration, so each enumeration yields new
    /// particles.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1, 1, 1, 1, 1})]
    public static IEnumerable<DomainTypes.Particle.Any> explosion(IRandom random, Texture2D texture, XnaColor color, Vec pos, double speed, double lifespan) {
      FSharpFunc<int, DomainTypes.Particle.Any> f = new ExplosionGenerator(random, texture, color, pos, speed, lifespan);
      return Microsoft.FSharp.Collections.SeqModule.InitializeInfinite(f);
    }

    /// <summary>
    /// Yields one Death particle followed by 20 explosion particles. Speed is left at 0 here
    /// because the sequence computes it when enumeration starts.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1, 1, 1, 1})]
    public static IEnumerable<DomainTypes.Particle.Any> death(DomainTypes.IResourceManager rm, IRandom random, Vec pos, double radius, XnaColor color) {
      double speed = default(double);
      return new DeathSequence(rm, random, pos, radius, color, speed, 0, null);
    }

    [System.Serializable]
    internal sealed class ExplosionGenerator : FSharpFunc<int, DomainTypes.Particle.Any>
    {
      public IRandom random;

      public Texture2D texture;

      public XnaColor color;

      public Vec pos;

      public double speed;

      public double lifespan;

      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      internal ExplosionGenerator(IRandom random, Texture2D texture, XnaColor color, Vec pos, double speed, double lifespan) {
        this.random = random;
        this.texture = texture;
        this.color = color;
        this.pos = pos;
        this.speed = speed;
        this.lifespan = lifespan;
      }

      /// <summary>
      /// The index argument is ignored, so each particle depends only on the captured settings and
      /// fresh random draws.
      /// </summary>
      public override DomainTypes.Particle.Any Invoke(int _arg1) {
        var pos = this.pos;
        var color = this.color;
        var scale = 0.49f;
        var vec = Geometry.DomainTypes.vec(this.speed, 0.0);
        // The velocity is speed along the x axis, turned by Float() * 2 * Common.Pi.
        var vec2 = Geometry.Vec.rotate(this.random.Float() * 2.0 * global::Common.Pi, vec);
        // When Int(0, 2) returns 0 the particle is a white square; otherwise it uses the given
        // texture.
        var image = this.random.Int(0, 2) == 0 ? DomainTypes.SpriteImage.WhiteSquare : DomainTypes.SpriteImage.NewTexture(this.texture);
        var lifespan = this.lifespan;
        var f = this.random.Float();
        var pi = global::Common.Pi;
        var z = f * pi;
        return DomainTypes.Particle.Any.NewSimple(new DomainTypes.Particle.Simple(pos, color, scale, vec2, image, 8.0, lifespan, lifespan, z, 5.0));
      }
    }
    
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [System.Runtime.CompilerServices.SpecialName]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
    internal sealed class DeathSequence : Microsoft.FSharp.Core.CompilerServices.GeneratedSequenceBase<DomainTypes.Particle.Any>
    {
      /// <summary>
      /// The constructor arguments are copied into these fields so GetFreshEnumerator can start an
      /// independent copy from the same inputs.
      /// </summary>
      public DomainTypes.IResourceManager rm;

      public IRandom random;

      public Vec pos;

      public double radius;

      public XnaColor color;

      public double speed;

      /// <summary>
      /// Resume state: 0 means not started, 1 means the Death particle has been yielded, 2 means
      /// the explosion burst has been spliced in, and 3 means finished.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public int pc;

      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public DomainTypes.Particle.Any current;

      public DeathSequence(DomainTypes.IResourceManager rm, IRandom random, Vec pos, double radius, XnaColor color, double speed, int pc, DomainTypes.Particle.Any current) {
        this.rm = rm;
        this.random = random;
        this.pos = pos;
        this.radius = radius;
        this.color = color;
        this.speed = speed;
        this.pc = pc;
        this.current = current;
      }

      /// <summary>
      /// Returns 1 after setting current to one particle, 2 after handing back a nested sequence in
      /// next, and 0 when done with current cleared.
      /// </summary>
      public override int GenerateNext(ref IEnumerable<DomainTypes.Particle.Any> next) {
        switch (this.pc) {
          case 1:
            this.pc = 2;
            // The texture is looked up each time this step runs. The burst has lifespan 0.3 and
            // uses the speed computed in the first step.
            var source = Microsoft.FSharp.Collections.SeqModule.Take(20, Particle.explosion(this.random, this.rm.Texture("Square-Particle"), this.color, this.pos, this.speed, 0.3));
            next = source;
            return 2;
          case 2:
            // Clears the speed captured for the burst, then falls through to the finished state.
            this.speed = default(double);
            this.pc = 3;
            break;
          case 3:
            break;
          default:
            // Example: radius 8 gives speed 3 * 8 / 0.3 = 80 and a Death particle of size 16.
            this.speed = 3.0 * this.radius / 0.3;
            this.pc = 1;
            this.current = Death.create(this.rm, this.pos, this.radius * 2.0, this.color);
            return 1;
        }
        this.current = null;
        return 0;
      }

      /// <summary>
      /// Moving straight to state 3 makes any later GenerateNext return 0.
      /// </summary>
      public override void Close() {
        this.pc = 3;
      }

      public override bool CheckClose {
        get {
          return false;
        }
      }

      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override DomainTypes.Particle.Any LastGenerated {
        get {
          return this.current;
        }
      }

      /// <summary>
      /// Each enumeration restarts at state 0 with speed 0, so the randomness and the texture
      /// lookup happen again.
      /// </summary>
      [System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override IEnumerator<DomainTypes.Particle.Any> GetFreshEnumerator() {
        double speed = default(double);
        return new DeathSequence(this.rm, this.random, this.pos, this.radius, this.color, speed, 0, null);
      }
    }

    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static partial class Death {
      [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1})]
      public static void render(Renderer renderer, DomainTypes.Particle.Death @this) {
        FSharpList<Tuple<Vec, double>> r;
        // Flavors 1 to 4 choose one of the layouts below. Any other value gives a single unrotated
        // frame at the centre.
        switch (@this.deathFlavor - 1) {
          case 0:
            r = FSharpList<Tuple<Vec, double>>.Cons(new Tuple<Vec, double>(Vec.Zero, (45.0 / 180.0) * global::Common.Pi), FSharpList<Tuple<Vec, double>>.Empty);
            break;
          case 1:
            // The two frames are offset ±0.3 along x. Offsets are later scaled by deathSize.
            r = FSharpList<Tuple<Vec, double>>.Cons(new Tuple<Vec, double>(Geometry.DomainTypes.vec(0.3, 0.0), (45.0 / 180.0) * global::Common.Pi), FSharpList<Tuple<Vec, double>>.Cons(new Tuple<Vec, double>(Geometry.DomainTypes.vec(-0.3, 0.0), (45.0 / 180.0) * global::Common.Pi), FSharpList<Tuple<Vec, double>>.Empty));
            break;
          case 2:
            r = FSharpList<Tuple<Vec, double>>.Cons(new Tuple<Vec, double>(Geometry.DomainTypes.vec(0.2, 0.2), (45.0 / 180.0) * global::Common.Pi), FSharpList<Tuple<Vec, double>>.Cons(new Tuple<Vec, double>(Geometry.DomainTypes.vec(-0.2, -0.2), (45.0 / 180.0) * global::Common.Pi), FSharpList<Tuple<Vec, double>>.Empty));
            break;
          case 3:
            r = FSharpList<Tuple<Vec, double>>.Cons(new Tuple<Vec, double>(Geometry.DomainTypes.vec(0.2, -0.2), (45.0 / 180.0) * global::Common.Pi), FSharpList<Tuple<Vec, double>>.Cons(new Tuple<Vec, double>(Geometry.DomainTypes.vec(-0.2, 0.2), (45.0 / 180.0) * global::Common.Pi), FSharpList<Tuple<Vec, double>>.Empty));
            break;
          default:
            r = FSharpList<Tuple<Vec, double>>.Cons(new Tuple<Vec, double>(Vec.Zero, 0.0), FSharpList<Tuple<Vec, double>>.Empty);
            break;
        }
        var source = r;
        // Fraction of life left: 1 at creation, falling to 0 at expiry.
        double yt = @this.deathRemaining / @this.deathLifespan;
        // Example: remaining 0.3 of lifespan 1.2 gives yt 0.25 and frame floor(0.75 * 8) = 6. The
        // frame stays at 0 to 7 while remaining is above 0, and becomes 8 only once remaining
        // reaches 0.
        var i = (int) Math.Floor((1.0 - yt) * 8.0);
        var x = source;
        var xs = x.TailOrNull;
        // The list's final empty node has a null TailOrNull, so the loop stops there after
        // visiting every element once.
        while (!(xs is null))
        {
          var tuple = x.HeadOrDefault;
          double angle = tuple.Item2;
          var vec = tuple.Item1;
          var sprites = renderer.sprites;
          var pos = @this.deathPos;
          var vec2 = vec * @this.deathSize;
          double scale = @this.deathSize;
          var target = DomainTypes.SpriteTarget.NewWorld(new System.ValueTuple<Vec, Vec>(pos + vec2, Geometry.Vec.xy(scale)));
          // Each frame uses the particle's explosion image, selected at column i and coordinate 2.
          var item = new DomainTypes.Sprite(target, angle, @this.deathColor, 0.6f, DomainTypes.SpriteImage.NewFrame(@this.deathExplosion, new Telnobex.Common.DomainTypes.VecI(i, 2)));
          sprites.Add(item);
          x = xs;
          xs = x.TailOrNull;
        }
        var sprites2 = renderer.sprites;
        // The shield grows with the frame: size 0 at i = 0, reaching 2 * deathSize at i = 7. For i
        // = 6 it is 12/7 of deathSize.
        var target2 = DomainTypes.SpriteTarget.NewWorld(new System.ValueTuple<Vec, Vec>(@this.deathPos, Geometry.Vec.xy(@this.deathSize * 2.0 * i / 7.0)));
        const double rotation = 0.0;
        var item2 = new DomainTypes.Sprite(target2, rotation, @this.deathColor, 0.6f, DomainTypes.SpriteImage.NewTexture(@this.deathShield));
        sprites2.Add(item2);
        // The outer shield is only drawn for frames 5 and later, that is once more than 5/8 of the
        // lifespan has passed.
        if (i <= 4)
        {
          return;
        }
        var sprites3 = renderer.sprites;
        var target3 = DomainTypes.SpriteTarget.NewWorld(new System.ValueTuple<Vec, Vec>(@this.deathPos, Geometry.Vec.xy(@this.deathSize * 3.0)));
        const double rotation2 = 0.0;
        var shieldColor = @this.deathColor;
        // All four channels are scaled by yt, so this larger ring at 3 * deathSize fades out as
        // remaining time runs down.
        var item3 = new DomainTypes.Sprite(target3, rotation2, new XnaColor((byte)(shieldColor.R * yt), (byte)(shieldColor.G * yt), (byte)(shieldColor.B * yt), (byte)(shieldColor.A * yt)), 0.6f, DomainTypes.SpriteImage.NewTexture(@this.deathShield));
        sprites3.Add(item3);
      }
    }

    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static partial class RallyIndicator {
      // FUNCTIONS

      [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1})]
      public static void render(Renderer renderer, DomainTypes.Particle.MoveIndicator @this) {
        // Opacity falls linearly as remaining time drops from 0.5 to 0.
        double puffAlpha = @this.indicatorRemaining / 0.5;
        double num = 10.0 * 2.0;
        // Time elapsed since a 0.5 start. It sets how far the arrows have travelled along their
        // 20-unit cycle.
        var num2 = 0.5 - @this.indicatorRemaining;
        for (var i = 0; i < 4; i++) {
          // Each arrow is shifted by 20/3 along the cycle and wraps at 20. Example: elapsed 0 and
          // i = 1 give 6.67.
          var num3 = ((num2 * num) + (i * ((double) (num / 3f)))) % num;
          var sprites = renderer.sprites;
          var pos = @this.indicatorPos;
          // Places the arrow at a y offset of num3 - 26, so arrows move over a span from -26 to -6
          // relative to indicatorPos.
          var vec = Geometry.DomainTypes.vec(0.0, num3 - ((double) (num / 2f)) - (num * 0.8));
          var target = DomainTypes.SpriteTarget.NewWorld(new System.ValueTuple<Vec, Vec>(pos + vec, Geometry.Vec.xy(10.0)));
          double rotation = (45.0 / 180.0) * global::Common.Pi;
          var color = @this.indicatorColor;
          // The sine is 0 at both ends of the cycle and peaks in the middle, so arrows fade in and
          // out as they wrap. Example: num3 6.67 gives sin(Common.Pi / 3) times puffAlpha.
          var y = puffAlpha * Math.Sin(global::Common.Pi * (num3 / num));
          var item = new DomainTypes.Sprite(target, rotation, new XnaColor((byte) (color.R * y), (byte) (color.G * y), (byte) (color.B * y), (byte) (color.A * y)), 0.7f, DomainTypes.SpriteImage.NewTexture(@this.indicatorArrow));
          sprites.Add(item);
        }
      }
    }

    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static partial class MoveIndicator {
      // FUNCTIONS

      [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1})]
      public static void render(Renderer renderer, DomainTypes.Particle.MoveIndicator @this) {
        // Progress from 0 at remaining 0.5 to 1 at remaining 0.
        var num = (0.5 - @this.indicatorRemaining) / 0.5;
        var source = FSharpList<double>.Cons(0.0, FSharpList<double>.Cons(90.0, FSharpList<double>.Cons(180.0, FSharpList<double>.Cons(270.0, FSharpList<double>.Empty))));
        var x = source;
        var xs = x.TailOrNull;
        while (!(xs is null))
        {
          var value = x.HeadOrDefault;
          var num2 = ((value + 45.0) / 180.0) * global::Common.Pi;
          // Arrows sit on the diagonals at 45, 135, 225 and 315 degrees. Their offset vector
          // Vec.xy((1 - num) * 20) shrinks to zero as progress reaches 1, so the arrows close in
          // on indicatorPos.
          var vec = Geometry.Vec.rotate(num2, Geometry.Vec.xy((1.0 - num) * 10.0 * 2.0));
          var sprites = renderer.sprites;
          var pos = @this.indicatorPos;
          // Adds a half turn to the placement angle, so each arrow faces opposite to its outward
          // offset, toward the centre.
          var angle = num2 + (180.0 / 180.0) * global::Common.Pi;
          var color = @this.indicatorColor;
          // Size is 0 at start and end and peaks at 10 when sqrt(num) is 0.5, that is at progress
          // 0.25.
          double scale = 10.0 * Math.Sin(Math.Sqrt(num) * global::Common.Pi);
          var x2 = pos + vec;
          var item = new DomainTypes.Sprite(DomainTypes.SpriteTarget.NewWorld(new System.ValueTuple<Vec, Vec>(x2, Geometry.Vec.xy(scale))), angle, color, 0.7f, DomainTypes.SpriteImage.NewTexture(@this.indicatorArrow));
          sprites.Add(item);
          x = xs;
          xs = x.TailOrNull;
        }
      }
    }
    
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static partial class Simple {
      // FUNCTIONS

      [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {1, 1})]
      public static void render(Renderer renderer, DomainTypes.Particle.Simple @this) {
        // Combines the remaining-life fraction with the colour's own alpha. Example: remaining
        // 0.15 of 0.3 with A = 255 gives 0.5.
        double alpha = (@this.simpleRemaining / @this.simpleLifespan) * (@this.simpleColor.A / 255.0);
        var sprites = renderer.sprites;
        var target = DomainTypes.SpriteTarget.NewWorld(new System.ValueTuple<Vec, Vec>(@this.simplePos, Geometry.Vec.xy(@this.simpleSize)));
        var rotation = @this.simpleRotation;
        var color = @this.simpleColor;
        // Scaling every channel, alpha included, turns (200, 100, 0, 255) into (100, 50, 0, 127)
        // at alpha 0.5.
        var item = new DomainTypes.Sprite(target, rotation, new XnaColor((byte) (color.R * alpha), (byte) (color.G * alpha), (byte) (color.B * alpha), (byte) (color.A * alpha)), @this.simpleLayer, @this.simpleImage);
        sprites.Add(item);
      }
    }
  }
}
