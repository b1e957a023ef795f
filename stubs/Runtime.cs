// A small working replacement of the script runtime's array that the scripts call
// (UnityScript.Lang.Array): written from its callers, doing the real work.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    /// <summary>The untyped, growable array of the scripts.</summary>
    public class Array : IEnumerable
    {
        internal readonly List<object> items = new List<object>();

        public int length => items.Count;

        public object this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        public int Push(object value)
        {
            items.Add(value);
            return items.Count;
        }

        /// <summary>Takes the first element off, or null when there is none.</summary>
        public object Shift()
        {
            if (items.Count == 0) return null;
            var first = items[0];
            items.RemoveAt(0);
            return first;
        }

        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
