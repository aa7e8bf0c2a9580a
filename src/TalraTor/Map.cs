using System;
using System.Collections.Generic;
using System.Linq;

namespace LANVELIN.Json
{
    // a dictionary in insertion order, whose reads of a missing key give a default item without adding it
    public class Map<T> : OrderedDictionary<string, T>
    {
        private readonly Func<T> defaultFactory;

        public Map(bool ignoreCase, Func<T> defaultFactory)
            : base(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal)
        {
            this.defaultFactory = defaultFactory;
        }

        /// <summary>
        /// Getter only: Map&lt;T&gt; callers set values through Add.
        /// </summary>
        public new T this[string key]
        {
            get
            {
                if (TryGetValue(key, out T value))
                    return value;
                // The factory runs on each miss, and its result is not stored.
                return defaultFactory();
            }
        }

        // sets the key, replacing the value of a key that is there
        public new void Add(string key, T value)
        {
            base[key] = value;
        }

        /// <summary>
        /// Ordinal even when ignoreCase, so "B" sorts before "a".
        /// </summary>
        public IEnumerable<string> KeysAscending => Keys.OrderBy(k => k, StringComparer.Ordinal);
    }
}
