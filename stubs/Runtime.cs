// Small working replacements of the script runtimes' helpers that the scripts call
// (Boo.Lang.Runtime.RuntimeServices, UnityScript.Lang.Array, UnityScript.Lang.UnityRuntimeServices):
// written from their callers, doing the real work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>Numbers compare by value whatever their type; anything else by Equals.</summary>
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null) return lhs == null && rhs == null;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            return lhs.Equals(rhs);
        }

        /// <summary>Adds numbers, and joins as text when either side is a string.</summary>
        public static object op_Addition(object lhs, object rhs)
        {
            if (lhs is string || rhs is string)
                return Convert.ToString(lhs, CultureInfo.InvariantCulture) + Convert.ToString(rhs, CultureInfo.InvariantCulture);
            if (lhs is int a && rhs is int b) return a + b;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToSingle(lhs) + Convert.ToSingle(rhs);
            throw new InvalidOperationException($"cannot add {lhs?.GetType().Name} and {rhs?.GetType().Name}");
        }

        public static string op_Addition(object lhs, string rhs) => Convert.ToString(lhs, CultureInfo.InvariantCulture) + rhs;
        public static string op_Addition(string lhs, object rhs) => lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (IsNumber(value) && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
            throw new InvalidCastException($"cannot cast {value.GetType().Name} to {toType.Name}");
        }

        static bool IsNumber(object o) => o is int || o is float || o is double || o is long || o is short || o is byte;
    }
}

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

        public int Add(object value) => Push(value);

        /// <summary>Takes the first element off, or null when there is none.</summary>
        public object Shift()
        {
            if (items.Count == 0) return null;
            var first = items[0];
            items.RemoveAt(0);
            return first;
        }

        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Remove(object value) => items.Remove(value);
        public void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => new ArrayEnumerator(this);
    }

    /// <summary>Walks an Array by position, so the element it stands on can be replaced.</summary>
    internal sealed class ArrayEnumerator : IEnumerator
    {
        internal readonly Array array;
        internal int index = -1;
        public ArrayEnumerator(Array array) { this.array = array; }
        public object Current => array[index];
        public bool MoveNext() => ++index < array.length;
        public void Reset() => index = -1;
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) => obj switch
        {
            null => throw new NullReferenceException("nothing to enumerate"),
            IEnumerable e => e.GetEnumerator(),
            _ => throw new InvalidCastException($"{obj.GetType().Name} cannot be enumerated"),
        };

        /// <summary>Replaces the element the enumerator stands on.</summary>
        public static void Update(IEnumerator e, object newValue)
        {
            if (e is ArrayEnumerator a) a.array[a.index] = newValue;
        }
    }
}
