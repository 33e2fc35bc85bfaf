using System;
using System.Collections.Concurrent;
using System.Threading;
using Microsoft.FSharp.Core;

namespace Telnobex.Common
{
    /// <summary>
    /// Reads standard input on a background thread; parsed commands wait in the queue until the
    /// game loop takes them.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class Console<T>
    {
        internal ConcurrentQueue<T> queue = new ConcurrentQueue<T>();
        internal bool visible = true;

        public Console(FSharpFunc<string, FSharpResult<T, string>> parse)
        {
            new Thread(new App.Spawning.BetterConsole.ReadLoop<T> { @this = this, parse = parse }.Invoke) { IsBackground = true }.Start();
        }

        public void enqueue(T item) => queue.Enqueue(item);

        /// <summary>
        /// Shows or hides the console window through Windows calls; where there are none the
        /// value is only kept.
        /// </summary>
        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                try
                {
                    Interop.ShowWindow(Interop.GetConsoleWindow(), value ? Interop.SW_SHOW : Interop.SW_HIDE);
                }
                catch (DllNotFoundException) { }
                catch (EntryPointNotFoundException) { }
            }
        }
    }
}
