/*
 * Grows a map of chunks keyed by integer grid position, starting from the choke chunk at the
 * origin. In each round of generate, step draws a random open position and tries a random chunk
 * that fits there, keeping the new map only if it still has open positions. When nothing is
 * placed, StepDeferred retries while some placement remains possible. The grown map then goes to
 * Common.refine with IsFull and FillOpenPositions, and fillEmptySpaces separately fills empty
 * cells in the bounding rectangle with the square chunk. Maps are immutable, so every closure
 * returns a new map, and each nested class keeps what it captured as fields.
 */
namespace Telnobex.Environment {
    using System;
    using System.Collections.Generic;
    using static Telnobex.Common.DomainTypes;
    using static Telnobex.Environment.DomainTypes;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using static Microsoft.FSharp.Core.Operators;
    
    public static class Generation {
        
        /// <summary>
        /// Fallback for step, used only when no chunk could be placed this round: reruns step with
        /// the same inputs while a placement is still possible, and otherwise keeps the map.
        /// </summary>
        internal sealed class StepDeferred : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>> {
            
            /// <summary>
            /// These are the arguments of the step call whose draw failed. Invoke passes them back
            /// unchanged, so a retry works on the same map and chunk list.
            /// </summary>
            public IRandom random;
            
            public FSharpList<Chunk> chunkSet;
            
            public FSharpMap<VecI, Chunk> map;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal StepDeferred(IRandom random, FSharpList<Chunk> chunkSet, FSharpMap<VecI, Chunk> map) {
                this.random = random;
                this.chunkSet = chunkSet;
                this.map = map;
            }
            
            public override FSharpMap<VecI, Chunk> Invoke(Microsoft.FSharp.Core.Unit unitVar0) {
                // A retry draws again only while some open position takes a fitting chunk that
                // leaves the map open; else no draw can succeed, and the map stays as it is.
                bool placeable = System.Linq.Enumerable.Any(ChunkMap.openPositions(map), pos => System.Linq.Enumerable.Any(chunkSet, chunk => ChunkMap.canInsert(chunk, pos, map) && new Generation.TryInsertAt(map, pos).Invoke(chunk) != null));
                // step may fall back to this class again, so retries repeat until one draw places
                // a chunk. The check above only shows that some success exists, not that the next
                // random draw will find it.
                return placeable ? Generation.step(random, chunkSet, map) : map;
            }
        }
        
        /// <summary>
        /// Binds a map and a position so that, as a predicate over chunks, it keeps only those that
        /// ChunkMap.canInsert accepts there. TryPlaceRandomChunk filters the chunk list with it.
        /// </summary>
        internal sealed class FitsAtPosition : Microsoft.FSharp.Core.FSharpFunc<Telnobex.Environment.DomainTypes.Chunk, bool> {
            
            public FSharpMap<VecI, Chunk> map;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public VecI _arg1;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FitsAtPosition(FSharpMap<VecI, Chunk> map, VecI _arg1) {
                this.map = map;
                this._arg1 = _arg1;
            }
            
            public override bool Invoke(Chunk chunk) {
                return ChunkMap.canInsert(chunk, _arg1, map);
            }
        }
        
        internal sealed class HasOpenPositions : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>, bool> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal HasOpenPositions() {
            }
            
            public override bool Invoke(FSharpMap<VecI, Chunk> x) {
                // True when openPositions yields at least one position; IsFull answers the
                // opposite question.
                return (0 < Microsoft.FSharp.Collections.SeqModule.Length<VecI>(ChunkMap.openPositions(x)));
            }
        }
        
        internal sealed class HasChunks : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>, bool> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal HasChunks() {
            }
            
            public override bool Invoke(FSharpMap<VecI, Chunk> x) {
                // True when the map has at least one entry.
                return !Microsoft.FSharp.Collections.SeqModule.IsEmpty<System.Collections.Generic.KeyValuePair<VecI, Chunk>>(x);
            }
        }
        
        internal sealed class TryInsertAt : Microsoft.FSharp.Core.FSharpFunc<Telnobex.Environment.DomainTypes.Chunk, Microsoft.FSharp.Core.FSharpOption<Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>>> {
            
            public FSharpMap<VecI, Chunk> map;
            
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public VecI _arg1;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TryInsertAt(FSharpMap<VecI, Chunk> map, VecI _arg1) {
                this.map = map;
                this._arg1 = _arg1;
            }
            
            /// <summary>
            /// Adds the chunk at the bound position (F# Map.Add replaces any chunk already at that
            /// key). The result is kept only if the new map is non-empty and still has an open
            /// position. For example, filling the last open position with a chunk that opens
            /// nothing new yields None, so a growth step never leaves the map without openings;
            /// closing them is left to FillOpenPositions.
            /// </summary>
            public override FSharpOption<FSharpMap<VecI, Chunk>> Invoke(Chunk _arg2) {
                FSharpFunc<FSharpMap<VecI, Chunk>, bool> builderParam = new Generation.HasOpenPositions();
                FSharpMap<VecI, Chunk> newMap = map.Add(_arg1, _arg2);
                FSharpOption<FSharpMap<VecI, Chunk>> someNewMap = FSharpOption<FSharpMap<VecI, Chunk>>.Some(newMap);
                return Microsoft.FSharp.Core.OptionModule.Filter<FSharpMap<VecI, Chunk>>(builderParam, Microsoft.FSharp.Core.OptionModule.Filter(new Generation.HasChunks(), someNewMap));
            }
        }
        
        internal sealed class TryPlaceRandomChunk : Microsoft.FSharp.Core.FSharpFunc<Telnobex.Common.DomainTypes.VecI, Microsoft.FSharp.Core.FSharpOption<Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>>> {
            
            public IRandom random;
            
            public FSharpList<Chunk> chunkSet;
            
            public FSharpMap<VecI, Chunk> map;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TryPlaceRandomChunk(IRandom random, FSharpList<Chunk> chunkSet, FSharpMap<VecI, Chunk> map) {
                this.random = random;
                this.chunkSet = chunkSet;
                this.map = map;
            }
            
            /// <summary>
            /// Only one randomly picked fitting chunk is tried per call. If TryInsertAt rejects it,
            /// the result is None and step falls back to StepDeferred rather than trying the other
            /// candidates.
            /// </summary>
            public override FSharpOption<FSharpMap<VecI, Chunk>> Invoke(VecI _arg1) {
                FSharpFunc<Chunk, bool> builderParam = new Generation.FitsAtPosition(map, _arg1);
                IEnumerable<Chunk> builderParam_ = chunkSet;
                FSharpList<Chunk> builderParam_1 = SeqModule.ToList<Chunk>(Microsoft.FSharp.Collections.SeqModule.Filter(builderParam, builderParam_));
                // The filtered sequence is turned into a list first because tryPickRandom takes an
                // F# list.
                FSharpOption<Chunk> matchValue = Telnobex.Extensions.List.tryPickRandom(random, builderParam_1);
                FSharpFunc<Chunk, FSharpOption<FSharpMap<VecI, Chunk>>> builderParam_2 = new Generation.TryInsertAt(map, _arg1);
                return Microsoft.FSharp.Core.OptionModule.Bind(builderParam_2, matchValue);
            }
        }
        
        /// <summary>
        /// Passed to Common.refine together with FillOpenPositions in generate.
        /// </summary>
        internal sealed class IsFull : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>, bool> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IsFull() {
            }
            
            public override bool Invoke(FSharpMap<VecI, Chunk> x) {
                return Microsoft.FSharp.Collections.SeqModule.IsEmpty<VecI>(ChunkMap.openPositions(x));
            }
        }
        
        /// <summary>
        /// Same test as FitsAtPosition, used here by OpenPositionFiller.
        /// </summary>
        internal sealed class FitsAt : Microsoft.FSharp.Core.FSharpFunc<Telnobex.Environment.DomainTypes.Chunk, bool> {
            
            public FSharpMap<VecI, Chunk> map;
            
            public VecI pos;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FitsAt(FSharpMap<VecI, Chunk> map, VecI pos) {
                this.map = map;
                this.pos = pos;
            }
            
            public override bool Invoke(Chunk chunk) {
                return ChunkMap.canInsert(chunk, pos, map);
            }
        }
        
        /// <summary>
        /// This is a fold step with the map as accumulator. Chunks placed at earlier positions in
        /// the same fold therefore count as present when later positions test their exits.
        /// </summary>
        internal sealed class OpenPositionFiller : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>, Telnobex.Common.DomainTypes.VecI, Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>> {
            
            public ChunkSet chunkSet;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal OpenPositionFiller(ChunkSet chunkSet) {
                this.chunkSet = chunkSet;
            }
            
            public override FSharpMap<VecI, Chunk> Invoke(FSharpMap<VecI, Chunk> map, VecI pos) {
                // A fitting chunk that opens only onto placed chunks closes pos; the square chunk
                // stands in when there is none.
                FSharpFunc<Chunk, bool> fits = new Generation.FitsAt(map, pos);
                IEnumerable<Chunk> closing = SeqModule.Filter(fits, chunkSet.chunks);
                // FirstOrDefault takes candidates in chunkSet.chunks order, not at random.
                // Example: at pos (1, 0), a fitting chunk whose only exit is (-1, 0) is chosen
                // when (0, 0) is already in the map.
                return map.Add(pos, System.Linq.Enumerable.FirstOrDefault(closing, chunk => System.Linq.Enumerable.All(chunk.exits, side => map.ContainsKey(pos + side))) ?? chunkSet.square);
            }
        }
        
        internal sealed class FillOpenPositions : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>, Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>> {
            
            public ChunkSet chunkSet;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal FillOpenPositions(ChunkSet chunkSet) {
                this.chunkSet = chunkSet;
            }
            
            /// <summary>
            /// The open positions are read once from the input map, so an opening created by a
            /// chunk placed during this fold is not visited in the same call.
            /// </summary>
            public override FSharpMap<VecI, Chunk> Invoke(FSharpMap<VecI, Chunk> map) {
                FSharpFunc<FSharpMap<VecI, Chunk>, FSharpFunc<VecI, FSharpMap<VecI, Chunk>>> builderParam = new Generation.OpenPositionFiller(chunkSet);
                IEnumerable<VecI> builderParam_ = ChunkMap.openPositions(map);
                return Microsoft.FSharp.Collections.SeqModule.Fold(builderParam, map, builderParam_);
            }
        }
        
        /// <summary>
        /// Fold step for generate's rounds. The round number is ignored, and each round is one step
        /// over chunkSet.chunks.
        /// </summary>
        internal sealed class StepGenerator : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>, int, Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>> {
            
            public ChunkSet chunkSet;
            
            public IRandom random;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal StepGenerator(ChunkSet chunkSet, IRandom random) {
                this.chunkSet = chunkSet;
                this.random = random;
            }
            
            public override FSharpMap<VecI, Chunk> Invoke(FSharpMap<VecI, Chunk> map, int _arg1) {
                return Generation.step(random, chunkSet.chunks, map);
            }
        }
        
        /// <summary>
        /// Fold step for fillEmptySpaces that puts the square chunk at each position it is given.
        /// </summary>
        internal sealed class AddDefaultChunk : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>, Telnobex.Common.DomainTypes.VecI, Microsoft.FSharp.Collections.FSharpMap<Telnobex.Common.DomainTypes.VecI, Telnobex.Environment.DomainTypes.Chunk>> {
            
            public ChunkSet chunkSet;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal AddDefaultChunk(ChunkSet chunkSet) {
                this.chunkSet = chunkSet;
            }
            
            public override FSharpMap<VecI, Chunk> Invoke(FSharpMap<VecI, Chunk> map, VecI pos) {
                Chunk chunk = chunkSet.square;
                return map.Add(pos, chunk);
            }
        }
        
        internal sealed class IsUnoccupied : Microsoft.FSharp.Core.FSharpFunc<Telnobex.Common.DomainTypes.VecI, bool> {
            
            public FSharpMap<VecI, Chunk> map;
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal IsUnoccupied(FSharpMap<VecI, Chunk> map) {
                this.map = map;
            }
            
            /// <summary>
            /// Tests the map captured before filling began. The fold still adds each position only
            /// once because AllPairs yields distinct pairs.
            /// </summary>
            public override bool Invoke(VecI x) {
                return !map.ContainsKey(x);
            }
        }
        
        internal sealed class TupleToVec : Microsoft.FSharp.Core.FSharpFunc<System.Tuple<int, int>, Telnobex.Common.DomainTypes.VecI> {
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal TupleToVec() {
            }
            
            /// <summary>
            /// Turns an (x, y) pair from AllPairs into a grid position.
            /// </summary>
            public override VecI Invoke(Tuple<int, int> tupledArg) {
                int x = tupledArg.Item1;
                int y = tupledArg.Item2;
                return new VecI(x, y);
            }
        }
        
        /// <summary>
        /// Draws a random open position and tries a random fitting chunk there. DefaultWith runs
        /// StepDeferred only when no new map results, and StepDeferred returns the map unchanged
        /// when no open position can take any chunk.
        /// </summary>
        public static FSharpMap<VecI, Chunk> step(IRandom random, FSharpList<Chunk> chunkSet, FSharpMap<VecI, Chunk> map) {
            FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpMap<VecI, Chunk>> builderParam = new Generation.StepDeferred(random, chunkSet, map);
            FSharpOption<VecI> matchValue = Telnobex.Extensions.List.tryPickRandom<VecI>(random, SeqModule.ToList(ChunkMap.openPositions(map)));
            FSharpFunc<VecI, FSharpOption<FSharpMap<VecI, Chunk>>> builderParam_ = new Generation.TryPlaceRandomChunk(random, chunkSet, map);
            return Microsoft.FSharp.Core.OptionModule.DefaultWith<FSharpMap<VecI, Chunk>>(builderParam, Microsoft.FSharp.Core.OptionModule.Bind(builderParam_, matchValue));
        }
        
        [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {
                1,
                1})]
        public static FSharpMap<VecI, Chunk> generate(ChunkSet chunkSet, IRandom random) {
            // RangeInt32(0, 1, 20) is the inclusive range 0..20, so step runs 21 times, starting
            // from a map holding only the choke chunk at (0, 0).
            return global::Common.refine(new Generation.IsFull(), new Generation.FillOpenPositions(chunkSet), SeqModule.Fold(new Generation.StepGenerator(chunkSet, random), new FSharpMap<VecI, Chunk>(FSharpList<Tuple<VecI, Chunk>>.Cons(new Tuple<VecI, Chunk>(new VecI(0, 0), chunkSet.choke), FSharpList<Tuple<VecI, Chunk>>.Empty)), CreateSequence(Microsoft.FSharp.Core.Operators.OperatorIntrinsics.RangeInt32(0, 1, 20))));
        }
        
        [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[] {
                1,
                1})]
        public static FSharpMap<VecI, Chunk> fillEmptySpaces(ChunkSet chunkSet, FSharpMap<VecI, Chunk> map) {
            // Fills the inclusive rectangle from min to max given by ChunkMap.bounds. Example: min
            // (-1, 0) and max (1, 2) give x in -1..1 and y in 0..2, nine cells. Each of those
            // cells missing from the map gets the square chunk, while occupied cells keep their
            // chunk.
            Tuple<VecI, VecI> patternInput = ChunkMap.bounds(map);
            VecI max = patternInput.Item2;
            VecI min = patternInput.Item1;
            return SeqModule.Fold(new Generation.AddDefaultChunk(chunkSet), map, SeqModule.Filter(new Generation.IsUnoccupied(map), Microsoft.FSharp.Collections.SeqModule.Map(new Generation.TupleToVec(), Microsoft.FSharp.Collections.SeqModule.AllPairs<int, int>(CreateSequence(Microsoft.FSharp.Core.Operators.OperatorIntrinsics.RangeInt32(min.x, 1, max.x)), CreateSequence(Microsoft.FSharp.Core.Operators.OperatorIntrinsics.RangeInt32(min.y, 1, max.y))))));
        }
    }
}
