using System;
using System.Collections.Generic;

namespace LANVELIN.Json
{
    // a list whose reads out of range give a default item, and whose writes past the end grow it
    public class Array<T> : List<T>
    {
        private readonly Func<T> defaultFactory;

        public Array(Func<T> defaultFactory)
        {
            this.defaultFactory = defaultFactory;
        }

        /// <summary>
        /// This hides List's indexer; reads through a List&lt;T&gt; reference still throw out of
        /// range.
        /// </summary>
        public new T this[int index] => Get(index);

        public T Get(int index)
        {
            if (0 <= index && index < Count)
                return base[index];
            return defaultFactory();
        }

        public void Set(int index, T item)
        {
            // Set(5, x) on two items adds four defaults; a negative index throws.
            while (Count <= index)
                Add(defaultFactory());
            base[index] = item;
        }
    }
}
