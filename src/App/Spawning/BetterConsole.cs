using System;

namespace App.Spawning
{
    /// <summary>
    /// Console-related stuff to work with threads and stuff.
    /// </summary>
    internal static class BetterConsole
    {
        /// <summary>
        /// Non-blocking: returns None (null) at once when the queue is empty, so it can be polled
        /// every frame.
        /// </summary>
        internal static Microsoft.FSharp.Core.FSharpOption<T> tryDequeue<T>(Telnobex.Common.Console<T> @this, Microsoft.FSharp.Core.Unit unitVar0)
        {
            Telnobex.Common.Console<T> console = @this;
            T t;
            T t2 = default;
            t = t2;
            // On failure t keeps the default value, but it is only read on success.
            bool flag = console.queue.TryDequeue(out t);
            Microsoft.FSharp.Core.FSharpOption<T> FSharpOption_Y;
            if (flag)
            { 
                FSharpOption_Y = Microsoft.FSharp.Core.FSharpOption<T>.Some(t);
            }
            else
            { 
                FSharpOption_Y = null;
            }
            return FSharpOption_Y;
        }
        
        /// <input name="parse">Function to convert strings</input>
        [Serializable]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Closure)]
        internal sealed class ReadLoop<T>
        {
            /// <summary>
            /// Queue owned by the console; the loop only ever adds to it.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] public Telnobex.Common.Console<T> @this;
            public Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpResult<T, string>>  parse;

            
            /// <summary>
            /// Returns only at the end of input, so it must run on its own background thread. It
            /// blocks on ReadLine for each line.
            /// </summary>
            internal void Invoke()
            {
                while (true)
                { 
                    var line = System.Console.ReadLine();

                    // ReadLine gives null at end of input, where the loop ends.
                    if (line is null) return;
                    {
                        var parsed = this.parse.Invoke(line);
                        if (parsed.IsError)
                        {
                            // A line that fails to parse is reported on the console and dropped,
                            // so only parsed values reach the queue.
                            System.Console.WriteLine(parsed.ErrorValue);
                        }
                        else
                        {
                            this.@this.enqueue(parsed.ResultValue);
                        }  
                    }
                }
            }

        }
    }
}
