using Microsoft.FSharp.Core;

namespace Telnobex.Common
{
    /// <summary>IRandom over a System.Random.</summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class Random : DomainTypes.IRandom
    {
        internal readonly System.Random random;

        public Random(System.Random random)
        {
            this.random = random;
        }

        /// <summary>
        /// Returns a value from 0 inclusive to 1 exclusive.
        /// </summary>
        public double Float() => random.NextDouble();

        /// <summary>
        /// hi is exclusive, so Int(0, 3) gives 0, 1 or 2. lo greater than hi throws.
        /// </summary>
        public int Int(int lo, int hi) => random.Next(lo, hi);
    }
}
