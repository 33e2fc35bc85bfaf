/*
 * Holds the data types for on-map notifications, per-tile shadow values and the world map, plus
 * the equality members of Severity and the case tag of BuildQueueTask. Each type takes its fields
 * in a constructor and exposes them through read-only properties. Equality and hashing are defined
 * field by field, and Notification and ShadowTile also define an ordering. Each of these comes in
 * two overloads: one takes an IEqualityComparer or IComparer supplied by the caller, and the plain
 * one fills in FSharp.Core's LanguagePrimitives generic comparers or checks the fields directly.
 * WorldMap hands most of its equality and hashing to static helpers on DomainTypes.
 */
namespace Telnobex
{
  using Vec = Telnobex.Geometry.DomainTypes.Vec;
  using static Telnobex.Geometry.DomainTypes;
  using static Telnobex.Presentation.DomainTypes;
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Core;
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Content;
  using Microsoft.Xna.Framework.Graphics;
  using System;
  using System.Collections.Generic;
  using System.Collections;
  using System.Diagnostics;
  using System.Runtime.InteropServices;

  public static partial class DomainTypes
  {
    public sealed partial class Severity : IEquatable<Severity>, IStructuralEquatable, IComparable<Severity>, IComparable, IStructuralComparable {
      /// <summary>
      /// The hash is built by the comparer overload, called here with the generic equality
      /// comparer, so plain hashing and structural hashing give the same value.
      /// </summary>
      public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Two Severity values are equal exactly when their _tag integers match. Any other field is
      /// not consulted, and an argument that is not a Severity gives false.
      /// </summary>
      public bool Equals(Object obj, IEqualityComparer comp)
      {
        if (this != null) {
          if (obj is Severity a) {
            int b = this._tag;
            int c = a._tag;
            return b == c;
          }
          return false;
        }
        return obj == null;
      }

      /// <summary>
      /// This typed overload performs the same _tag check without a comparer. A null argument gives
      /// false.
      /// </summary>
      public bool Equals(Severity obj)
      {
        if (this != null) {
          if (obj != null) {
            int a = this._tag;
            int b = obj._tag;
            return a == b;
          }
          return false;
        }
        return obj == null;
      }

      /// <summary>
      /// Any object that is not a Severity, including null, fails the pattern match and gives
      /// false. Otherwise the call is routed to the typed Equals.
      /// </summary>
      public sealed override bool Equals(Object obj)
      {
        if (obj is Severity a) {
          return this.Equals(a);
        }
        return false;
      }
    }

    /// <summary>
    /// A message tied to a map position, carrying a text, a Severity and a countable flag.
    /// Equality, hashing and ordering take all four fields into account.
    /// </summary>
    [Serializable]
    public sealed class Notification : IEquatable<Notification>, IStructuralEquatable, IComparable<Notification>, IComparable, IStructuralComparable {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Telnobex.Geometry.DomainTypes.Vec pos;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal string text;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Severity severity;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal bool countable;

      public Telnobex.Geometry.DomainTypes.Vec Pos => this.pos;

      public string Text => this.text;

      public Severity Severity => this.severity;

      public bool Countable => this.countable;

      /// <summary>
      /// The constructor stores its arguments without any checks, so text and severity may be null.
      /// </summary>
      public Notification(Telnobex.Geometry.DomainTypes.Vec pos, string text, Severity severity, bool countable)
      {
        this.pos = pos;
        this.text = text;
        this.severity = severity;
        this.countable = countable;
      }

      /// <summary>
      /// The "%+A" format prints the record with its field names through F# structured formatting.
      /// </summary>
      public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<
        FSharpFunc<Notification, string>>(new PrintfFormat<FSharpFunc<Notification, string>, Microsoft.FSharp.Core.Unit, string, string, Notification>("%+A")).Invoke(this);

      /// <summary>
      /// Fields are compared in order: pos, then text, then severity, then countable. The first
      /// field that differs decides the result. Example: with equal positions, the texts "A" and
      /// "a" compare ordinally as 65 against 97, so this notification sorts first no matter what
      /// its severity is.
      /// </summary>
      public int CompareTo(Notification obj)
      {
        if (this != null) {
          if (obj != null) {
            // The position is compared with the generic comparer rather than a Vec-specific
            // method, so Vec ordering follows F# structural comparison.
            int a = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Telnobex.Geometry.DomainTypes.Vec>(LanguagePrimitives.GenericComparer, this.pos, obj.pos);
            if (a < 0) {
              return a;
            }
            if (a > 0) {
              return a;
            }
            IComparer c = LanguagePrimitives.GenericComparer;
            // CompareOrdinal compares raw UTF-16 code units, so the order does not depend on
            // culture or letter case rules. A null text sorts before any other string.
            int b = string.CompareOrdinal(this.text, obj.text);
            if (b < 0) {
              return b;
            }
            if (b > 0) {
              return b;
            }
            c = LanguagePrimitives.GenericComparer;
            // The severity comparison is routed through Severity's comparer overload using the
            // generic comparer.
            int d = this.severity.CompareTo(obj.severity, c);
            if (d < 0) {
              return d;
            }
            if (d > 0) {
              return d;
            }
            c = LanguagePrimitives.GenericComparer;
            // The booleans are mapped to 0 and 1 so that false sorts before true. Example:
            // countable false against true gives -1.
            bool g = this.countable;
            bool i = obj.countable;
            if (((g ? 1 : 0) < (i ? 1 : 0))) {
              return -1;
            }
            return ((g ? 1 : 0) > (i ? 1 : 0)) ? 1 : 0;
          }
          // Any non-null notification sorts after null.
          return 1;
        }
        if (obj != null) {
          return -1;
        }
        return 0;
      }

      /// <summary>
      /// The argument is cast with no type check, so an object of another type throws
      /// InvalidCastException. A null argument survives the cast and gives 1.
      /// </summary>
      public int CompareTo(object obj) => this.CompareTo((Notification)obj);

      /// <summary>
      /// This overload walks the same field order as the typed CompareTo, but the caller's comparer
      /// is passed down to pos and severity. The text is still compared ordinally.
      /// </summary>
      public int CompareTo(object obj, System.Collections.IComparer comp)
      {
        Notification obj2 = (Notification)obj;
        if (this != null) {
          if ((Notification)obj != null) {
            int a = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Telnobex.Geometry.DomainTypes.Vec>(comp, this.pos, obj2.pos);
            if (a < 0) {
              return a;
            }
            if (a > 0) {
              return a;
            }
            int b = string.CompareOrdinal(this.text, obj2.text);
            if (b < 0) {
              return b;
            }
            if (b > 0) {
              return b;
            }
            int c = this.severity.CompareTo(obj2.severity, comp);
            if (c < 0) {
              return c;
            }
            if (c > 0) {
              return c;
            }
            bool g = this.countable;
            bool i = obj2.countable;
            if (((g ? 1 : 0) < (i ? 1 : 0))) {
              return -1;
            }
            return ((g ? 1 : 0) > (i ? 1 : 0)) ? 1 : 0;
          }
          return 1;
        }
        if ((Notification)obj != null) {
          return -1;
        }
        return 0;
      }

      /// <summary>
      /// The hash folds the fields in reverse order: countable, severity, text, pos. Each step
      /// computes a = K + (h + (a &lt;&lt; 6) + (a &gt;&gt; 2)), where K is the negative constant
      /// and int arithmetic wraps on overflow. Example: starting from a = 0 with countable true,
      /// the first step gives K + 1.
      /// </summary>
      public int GetHashCode(System.Collections.IEqualityComparer comp)
      {
        if (this != null) {
          int a = 0;
          a = -1640531527 + ((this.countable ? 1 : 0) + ((a << 6) + (a >> 2)));
          a = -1640531527 + (this.severity.GetHashCode(comp) + ((a << 6) + (a >> 2)));
          int c = -1640531527;
          string b = this.text;
          int d;
          // A null text contributes 0 instead of throwing. A non-null text uses
          // string.GetHashCode, which is not stable across processes.
          if (b != null) {
            d = b.GetHashCode();
          } else {
            d = 0;
          }
          a = c + (d + ((a << 6) + (a >> 2)));
          // The position is hashed through the supplied comparer, so a structural comparer can
          // change the hash of a Vec.
          a = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, this.pos) + ((a << 6) + (a >> 2)));
          return a;
        }
        return 0;
      }

      public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Here pos and severity are compared through the caller's comparer, text is compared
      /// ordinally with string.Equals, and countable with ==. Each check only runs once the one
      /// before it has passed.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (this != null) {
          if (obj is Notification a) {
            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Telnobex.Geometry.DomainTypes.Vec>(comp, this.pos, a.pos)) {
              if (string.Equals(this.text, a.text)) {
                if (this.severity.Equals(obj: a.severity, comp)) {
                  return this.countable == a.countable;
                }
                return false;
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return obj == null;
      }

      /// <summary>
      /// This does the same field checks as the comparer overload. Here pos uses F#'s ER equality
      /// intrinsic and severity uses its typed Equals.
      /// </summary>
      public bool Equals(Notification obj)
      {
        if (this != null) {
          if (obj != null) {
            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Telnobex.Geometry.DomainTypes.Vec>(this.pos, obj.pos)) {
              if (string.Equals(this.text, obj.text)) {
                if (this.severity.Equals(obj.severity)) {
                  return this.countable == obj.countable;
                }
                return false;
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return obj == null;
      }

      /// <summary>
      /// Null or a value of another type gives false before the typed overload is reached.
      /// </summary>
      public sealed override bool Equals(Object obj)
      {
        if (obj is Notification a) {
          return this.Equals(a);
        }
        return false;
      }
    }

    /// <summary>
    /// A value type holding three doubles per map tile: random, fog and shroud. Because it is a
    /// struct, a default ShadowTile has all three set to 0.0.
    /// </summary>
    [Serializable]
    [StructAttribute]
    public struct ShadowTile : IEquatable<ShadowTile>, IStructuralEquatable, IComparable<ShadowTile>, IComparable, IStructuralComparable {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal double randomValue;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal double fogValue;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal double shroudValue;

      public double Random => this.randomValue;

      public double Fog => this.fogValue;

      public double Shroud => this.shroudValue;

      public ShadowTile(double random, double fog, double shroud)
      {
        this.randomValue = random;
        this.fogValue = fog;
        this.shroudValue = shroud;
      }

      public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<
        FSharpFunc<ShadowTile, string>>(new PrintfFormat<FSharpFunc<ShadowTile, string>, Microsoft.FSharp.Core.Unit, string, string, ShadowTile>("%+A")).Invoke(this);

      /// <summary>
      /// Orders by random, then fog, then shroud. Each double is first tried with &lt;, &gt; and
      /// ==. Only when all three fail, which happens when NaN is involved, is the pair handed to
      /// the generic comparer.
      /// </summary>
      public int CompareTo(ShadowTile obj)
      {
        int a;
        IComparer b = LanguagePrimitives.GenericComparer;
        double c = this.randomValue;
        double d = obj.randomValue;
        int f;
        if (c < d) {
          f = -1;
        } else if (c > d) {
          f = 1;
        } else if (c == d) {
          f = 0;
        } else {
          f = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(b, c, d);
        }
        a = f;
        if (a < 0) {
          return a;
        }
        if (a > 0) {
          return a;
        }
        // The comparer is fetched again before each field. The value stays the same throughout.
        b = LanguagePrimitives.GenericComparer;
        c = this.fogValue;
        d = obj.fogValue;
        int g;
        if (c < d) {
          g = -1;
        } else if (c > d) {
          g = 1;
        } else if (c == d) {
          g = 0;
        } else {
          g = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(b, c, d);
        }
        int e = g;
        if (e < 0) {
          return e;
        }
        if (e > 0) {
          return e;
        }
        b = LanguagePrimitives.GenericComparer;
        c = this.shroudValue;
        d = obj.shroudValue;
        // For shroud, the last field, the result is returned directly rather than stored, because
        // no field is left to break a tie.
        if (c < d) {
          return -1;
        }
        if (c > d) {
          return 1;
        }
        if (c == d) {
          return 0;
        }
        return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(
          b, c, d);
      }

      /// <summary>
      /// Unboxing a null argument throws NullReferenceException, and unboxing a boxed value of
      /// another type throws InvalidCastException.
      /// </summary>
      public int CompareTo(object obj) => this.CompareTo((ShadowTile)obj);

      /// <summary>
      /// Works the same as the typed CompareTo, but the NaN fallback uses the caller's comparer
      /// instead of the generic one.
      /// </summary>
      public int CompareTo(object obj, System.Collections.IComparer comp)
      {
        ShadowTile a = (ShadowTile)obj;
        int b;
        double c = this.randomValue;
        double d = a.randomValue;
        int f;
        if (c < d) {
          f = -1;
        } else if (c > d) {
          f = 1;
        } else if (c == d) {
          f = 0;
        } else {
          f = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, c, d);
        }
        b = f;
        if (b < 0) {
          return b;
        }
        if (b > 0) {
          return b;
        }
        c = this.fogValue;
        d = a.fogValue;
        int g;
        if (c < d) {
          g = -1;
        } else if (c > d) {
          g = 1;
        } else if (c == d) {
          g = 0;
        } else {
          g = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, c, d);
        }
        int e = g;
        if (e < 0) {
          return e;
        }
        if (e > 0) {
          return e;
        }
        c = this.shroudValue;
        d = a.shroudValue;
        if (c < d) {
          return -1;
        }
        if (c > d) {
          return 1;
        }
        if (c == d) {
          return 0;
        }
        return LanguagePrimitives.
          HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, c, d);
      }

      /// <summary>
      /// Folds shroud, fog and random in that order, the reverse of declaration order, using the
      /// same mixing step as Notification. Each double is hashed through the supplied comparer.
      /// </summary>
      public int GetHashCode(System.Collections.IEqualityComparer comp)
      {
        int a = 0;
        a = -1640531527
          + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.shroudValue)
          + ((a << 6) + (a >> 2)));
        a = -1640531527
          + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.fogValue)
          + ((a << 6) + (a >> 2)));
        a = -1640531527
          + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.randomValue)
          + ((a << 6) + (a >> 2)));
        return a;
      }

      public override int GetHashCode() => 
        this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Uses plain == on each double and ignores comp. Because NaN == NaN is false, a NaN in any
      /// field makes this overload return false, even when comparing a tile with itself.
      /// </summary>
      public bool Equals(object obj, System.Collections.IEqualityComparer comp)
      {
        if (!(obj is ShadowTile)) {
          return false;
        }
        ShadowTile a = (ShadowTile)obj;
        if (this.randomValue == a.randomValue) {
          if (this.fogValue == a.fogValue) {
            return this.shroudValue == a.shroudValue;
          }
          return false;
        }
        return false;
      }

      /// <summary>
      /// Unlike the comparer overload, this one treats NaN as equal to NaN. The test a != a is true
      /// only for NaN, and !(b == b) then requires b to be NaN as well. Example: random NaN against
      /// NaN counts as a match and fog is checked next.
      /// </summary>
      public bool Equals(ShadowTile obj)
      {
        double a = this.randomValue;
        double b = obj.randomValue;
        bool c;
        if (a == b) {
          c = true;
        } else if (a != a) {
          c = !(b == b);
        } else {
          c = false;
        }
        if (c) {
          a = this.fogValue;
          b = obj.fogValue;
          bool d;
          if (a == b) {
            d = true;
          } else if (a != a) {
            d = !(b == b);
          } else {
            d = false;
          }
          if (d) {
            a = this.shroudValue;
            b = obj.shroudValue;
            if (a == b) {
              return true;
            }
            // The same NaN rule is applied to shroud, the last field, and its result is returned
            // directly.
            if (a != a) {
              return !(b == b);
            }
            return false;
          }
          return false;
        }
        return false;
      }

      /// <summary>
      /// Boxed values of other types and null give false. A boxed ShadowTile is unboxed and passed
      /// to the NaN-tolerant typed Equals.
      /// </summary>
      public override bool Equals(object obj)
      {
        if (!(obj is ShadowTile)) {
          return false;
        }
        return this.Equals((ShadowTile)obj);
      }
    }

    /// <summary>
    /// All data for one loaded map is stored in one object. It holds a boolean tile grid, a
    /// parallel ShadowTile grid, quad trees of models, edge point lists and two kinds of doodads,
    /// the player and enemy spawn positions, a JPS+ pathfinding grid and a modification timestamp.
    /// It supports equality but not ordering.
    /// </summary>
    [Serializable]
    public sealed class WorldMap : IEquatable<WorldMap>, IStructuralEquatable {
      /// <summary>
      /// A two-dimensional grid of booleans. Equality compares the grids element by element through
      /// the comparer, not by reference.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal bool[,] tiles;

      /// <summary>
      /// Each entry pairs a graphics Model with a Vec and a double. Equality calls the QuadTree's
      /// own comparer-based Equals.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal QuadTree<Tuple<Microsoft.Xna.Framework.Graphics.Model, Vec, double>> model;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal ShadowTile[,] shadows;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal QuadTree<
        FSharpList<Telnobex.Geometry.DomainTypes.Vec>> edges;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Vec spawnPos;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal
      FSharpList<Telnobex.Geometry.DomainTypes.Vec> enemySpawnPoints;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Telnobex.Pathfind.JPSPlus.JpsGrid grid;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal QuadTree<
        Tuple<Vec, double, SpriteImage>> moreDoodads;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal QuadTree<
        Tuple<Vec, double, double>> doodads;

      /// <summary>
      /// This timestamp is a field like any other here. Whether it takes part in equality and
      /// hashing depends on the DomainTypes helpers.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal DateTime modifiedAt;

      public bool[,] Tiles => this.tiles;

      public QuadTree<Tuple<Microsoft.Xna.Framework.Graphics.Model, Vec, double>> Model => this.model;

      public ShadowTile[,] Shadows => this.shadows;

      public QuadTree<FSharpList<Telnobex.Geometry.DomainTypes.Vec>> Edges => this.edges;

      public Vec SpawnPos => this.spawnPos;

      public FSharpList<Telnobex.Geometry.DomainTypes.Vec> EnemySpawnPoints => this.enemySpawnPoints;

      public Telnobex.Pathfind.JPSPlus.JpsGrid Grid => this.grid;

      public QuadTree<Tuple<Vec, double, SpriteImage>> MoreDoodads => this.moreDoodads;

      public QuadTree<Tuple<Vec, double, double>> Doodads => this.doodads;

      public DateTime ModifiedAt => this.modifiedAt;

      /// <summary>
      /// The constructor stores each reference as given. The arrays and lists are not copied, so
      /// the caller and the map share them.
      /// </summary>
      public WorldMap(bool[,] tiles, QuadTree<Tuple<Microsoft.Xna.Framework.Graphics.Model, Vec, double>> model,
        ShadowTile[,] shadows, QuadTree<FSharpList<Telnobex.Geometry.DomainTypes.Vec>> edges, Vec spawnPos,
        FSharpList<Telnobex.Geometry.DomainTypes.Vec> enemySpawnPoints, Telnobex.Pathfind.JPSPlus.JpsGrid grid,
        QuadTree<Tuple<Vec, double, SpriteImage>> moreDoodads,
        QuadTree<Tuple<Vec, double, double>> doodads, DateTime modifiedAt)
      {
        this.tiles = tiles;
        this.model = model;
        this.shadows = shadows;
        this.edges = edges;
        this.spawnPos = spawnPos;
        this.enemySpawnPoints = enemySpawnPoints;
        this.grid = grid;
        this.moreDoodads = moreDoodads;
        this.doodads = doodads;
        this.modifiedAt = modifiedAt;
      }

      public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<
        FSharpFunc<WorldMap, string>>(new PrintfFormat<FSharpFunc<WorldMap, string>, Microsoft.FSharp.Core.Unit, string, string, WorldMap>("%+A")).Invoke(this);

      /// <summary>
      /// The whole hash comes from DomainTypes.HashWorldMap, which receives the comparer and this
      /// map.
      /// </summary>
      public int GetHashCode(System.Collections.IEqualityComparer comp)
      {
        if (this != null) {
          return DomainTypes.HashWorldMap(comp, this, null);
        }
        return 0;
      }

      public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// The cheaper structural checks come first: the tile grid, then the model QuadTree, then the
      /// shadow grid. The first mismatch stops the check before the remaining fields are compared.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (this != null) {
          if (obj is WorldMap a) {
            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<bool[,]>(comp, this.tiles, a.tiles)) {
              QuadTree<Tuple<Microsoft.Xna.Framework.Graphics.Model, Vec, double>> b = this.model;
              QuadTree<Tuple<Microsoft.Xna.Framework.Graphics.Model, Vec, double>> c = a.model;
              if (b.Equals(c, comp)) {
                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<ShadowTile[,]>(comp, this.shadows, a.shadows)) {
                  // Once tiles, model and shadows match, DomainTypes.WorldMapEqualsWithComparer
                  // decides the result together with the caller's comparer.
                  return DomainTypes.WorldMapEqualsWithComparer(this, a, comp, null);
                }
                return false;
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return obj == null;
      }

      /// <summary>
      /// Every field comparison is left to DomainTypes.WorldMapEquals. Only the null check is done
      /// here, and a null argument gives false.
      /// </summary>
      public bool Equals(WorldMap obj)
      {
        if (this != null) {
          if (obj != null) {
            return DomainTypes.WorldMapEquals(this, obj, null);
          }
          return false;
        }
        return obj == null;
      }

      /// <summary>
      /// An argument that is not a WorldMap, including null, gives false without calling either
      /// helper.
      /// </summary>
      public sealed override bool Equals(Object obj)
      {
        if (obj is WorldMap a) {
          return this.Equals(a);
        }
        return false;
      }
    }

    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed partial class BuildQueueTask : IEquatable<BuildQueueTask>, IStructuralEquatable, IComparable<BuildQueueTask>, IComparable, IStructuralComparable {
      /// <summary>
      /// This integer identifies which case of the union type BuildQueueTask an instance is, and is
      /// set once as the field is readonly.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;
    }
  }
}
