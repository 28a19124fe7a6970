// Stand-in for Wintellect PowerCollections, which no registry here serves: only the members
// this library calls, Set<T> handing on to HashSet<T>.
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// A set: an item equal to one already held is kept once.
    /// </summary>
    public class Set<T> : IEnumerable<T>
    {
        private readonly HashSet<T> m_items = new HashSet<T>();

        public void Add(T item)
        {
            m_items.Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public struct Pair<TFirst, TSecond>
    {
        public TFirst First;
        public TSecond Second;

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }
    }
}
