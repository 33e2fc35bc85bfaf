using System;

namespace Telnobex.Presentation {
    /// <summary>
    /// A queue of draw work for one frame: Clear drops the entries but keeps the storage, so the
    /// next frame fills the same array again. It grows by doubling when full.
    /// </summary>
    public class ReusableList<T> {
        internal T[] items;
        internal int count;

        public ReusableList(int capacity) {
            items = new T[capacity];
        }

        public void Add(T item) {
            if (count == items.Length) {
                Array.Resize(ref items, items.Length * 2);
            }
            items[count++] = item;
        }

        public int Count => count;

        public T this[int index] => items[index];

        public void Clear() {
            Array.Clear(items, 0, count);
            count = 0;
        }
    }
}
