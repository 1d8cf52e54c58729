/*
 * Wraps a private Dictionary so that several threads can share it. Reads are bracketed by
 * AcquireReaderLock and ReleaseReaderLock, and changes by AcquireWriterLock and ReleaseWriterLock,
 * both inherited from LockedObject. Each release sits in a finally block, so an exception thrown
 * by the Dictionary still frees the lock. Compound operations such as add-if-absent,
 * update-if-present and predicate removal test and change the Dictionary inside one writer-lock
 * section rather than as separate calls. The generic enumerators walk a copy taken under the
 * reader lock, and the non-generic IDictionary members forward to the Dictionary's own IDictionary
 * implementation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace galvaTo.Threading
{
    public class ThreadSafeDictionary<TKey, TValue> : LockedObject, IDictionary<TKey, TValue>, IDictionary
    {
        /// <summary>
        /// Lets subscribers learn that Clear ran; no other member raises it.
        /// </summary>
        public event EventHandler OnClear;

        /// <summary>
        /// Every entry lives here. Because the field is readonly, the instance the constructor
        /// chose, with its comparer, stays for the object's whole lifetime.
        /// </summary>
        private readonly Dictionary<TKey, TValue> m_Dictionary;

        public ThreadSafeDictionary()
        {
            m_Dictionary = new Dictionary<TKey, TValue>();
        }

        public ThreadSafeDictionary(int capacity)
        {
            // The capacity only presizes the Dictionary; a negative value makes the Dictionary
            // constructor throw ArgumentOutOfRangeException.
            m_Dictionary = new Dictionary<TKey, TValue>(capacity);
        }

        public ThreadSafeDictionary(IEqualityComparer<TKey> comparer)
        {
            // The comparer decides key equality for every lookup, add and remove; null falls back
            // to the default comparer.
            m_Dictionary = new Dictionary<TKey, TValue>(comparer);
        }

        public ThreadSafeDictionary(IDictionary<TKey, TValue> dictionary)
        {
            // Entries are copied, so later changes to the source dictionary are not seen here.
            m_Dictionary = new Dictionary<TKey, TValue>(dictionary);
        }

        #region extension methods

        public ThreadSafeDictionary(int capacity, IEqualityComparer<TKey> comparer)
        {
            m_Dictionary = new Dictionary<TKey, TValue>(capacity, comparer);
        }

        public ThreadSafeDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer)
        {
            // If the comparer treats two source keys as equal, for example "A" and "a" under a
            // case-insensitive comparer, the Dictionary constructor throws ArgumentException.
            m_Dictionary = new Dictionary<TKey, TValue>(dictionary, comparer);
        }


        public TValue GetValueAddIfNotExist(TKey key, System.Func<TValue> func)
        {
            // The lookup and the insert share one writer-lock section, so func is called only for
            // a key that is not present at that moment, and its result is both stored and
            // returned. If func throws, nothing is added and the finally block still releases the
            // lock.
            AcquireWriterLock();
            try
            {
                TValue value;
                if (m_Dictionary.TryGetValue(key, out value))
                {
                    return value;
                }

                value = func();
                m_Dictionary.Add(key, value);
                return value;
            }
            finally
            {
                ReleaseWriterLock();
            }
        }


        #endregion extension methods


        #region IDictionary<TKey,TValue> Members

        /// <summary>
        /// Thread-safe add
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Add(TKey key, TValue value)
        {
            // A duplicate key makes Dictionary.Add throw ArgumentException and a null key makes it
            // throw ArgumentNullException; the lock is released in either case.
            AcquireWriterLock();
            try
            {
                m_Dictionary.Add(key, value);
            }
            finally
            {
                ReleaseWriterLock();
            }
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            // Follows the same rules as Add(key, value) after splitting the pair into its key and
            // its value.
            AcquireWriterLock();
            try
            {
                m_Dictionary.Add(item.Key, item.Value);
            }
            finally
            {
                ReleaseWriterLock();
            }
        }

        public bool AddIfNotExists(TKey key, TValue value)
        {
            // Returns false and keeps the stored value when the key is already present; it returns
            // true only when this call inserted the key.
            bool added = false;
            AcquireWriterLock();
            try
            {
                if (!m_Dictionary.ContainsKey(key))
                {
                    m_Dictionary.Add(key, value);
                    added = true;
                }
            }
            finally
            {
                ReleaseWriterLock();
            }

            return added;
        }

        public void AddIfNotExists(IEnumerable<TKey> keys, TValue defaultValue)
        {
            // The whole batch runs under one writer lock, and keys is enumerated while that lock
            // is held, so a lazily built sequence runs its own code inside the lock. Duplicates
            // within keys do no harm: the first one adds defaultValue, and later ones find the key
            // and are skipped.
            AcquireWriterLock();
            try
            {
                foreach (var key in keys)
                {
                    if (!m_Dictionary.ContainsKey(key))
                        m_Dictionary.Add(key, defaultValue);
                }
            }
            finally
            {
                ReleaseWriterLock();
            }
        }

        public bool UpdateValueIfKeyExists(TKey key, TValue NewValue)
        {
            // Unlike the indexer setter, this never inserts: a missing key leaves the dictionary
            // unchanged and returns false.
            bool found = false;
            AcquireWriterLock();
            try
            {
                if (m_Dictionary.ContainsKey(key))
                {
                    m_Dictionary[key] = NewValue;
                    found = true;
                }
            }
            finally
            {
                ReleaseWriterLock();
            }

            return found;
        }

        /// <summary>
        /// Thread-safe check for contains
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            AcquireReaderLock();
            try
            {
                // Checks that item.Value is stored under item.Key itself.
                TValue existingValue;
                // Example: with a mapped to 1, the pair (a, 1) gives true, while (a, 2) and (b, 1)
                // give false; the default comparer lets two null values compare as equal.
                return m_Dictionary.TryGetValue(item.Key, out existingValue)
                    && EqualityComparer<TValue>.Default.Equals(existingValue, item.Value);
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Thread-safe contains key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(TKey key)
        {
            AcquireReaderLock();
            try
            {
                return m_Dictionary.ContainsKey(key);
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        public bool ContainsValue(TValue value)
        {
            AcquireReaderLock();
            try
            {
                // ContainsValue scans every entry, so its cost grows with the count, and the
                // reader lock is held for the whole scan.
                return m_Dictionary.ContainsValue(value);
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Thread-safe keys collection grab
        /// </summary>
        public ICollection<TKey> Keys
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    return m_Dictionary.Keys;
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
        }

        public T[] ConvertTo<T>()
        {
            // Each value is boxed and then cast to T, so T must be TValue itself, a base type or
            // an interface it implements. Otherwise InvalidCastException is thrown, the lock is
            // released and no array comes back. The values are bracketed by LockReadOnly and
            // UnlockReadOnly instead of the reader-lock pair used elsewhere.
            LockReadOnly();
            try
            {
                var result = new List<T>();
                foreach (var o in m_Dictionary.Values)
                {
                    result.Add((T)(object)o);
                }

                return result.ToArray();
            }
            finally
            {
                UnlockReadOnly();
            }
        }

        public TKey[] KeysToArray()
        {
            AcquireReaderLock();
            try
            {
                // The keys are copied into a new array while the lock is held, so later changes to
                // the dictionary do not show in the result; the order is the Dictionary's
                // enumeration order.
                List<TKey> result = new List<TKey>(m_Dictionary.Keys);
                return result.ToArray();
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        public TValue[] ValuesToArray()
        {
            AcquireReaderLock();
            try
            {
                // This is the same detached copy as in KeysToArray, but of the values.
                List<TValue> result = new List<TValue>(m_Dictionary.Values);
                return result.ToArray();
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Thread-safe remove
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Remove(TKey key)
        {
            AcquireWriterLock();
            try
            {
                // Returns false for a missing key; a null key throws ArgumentNullException.
                return m_Dictionary.Remove(key);
            }
            finally
            {
                ReleaseWriterLock();
            }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            AcquireWriterLock();
            try
            {
                TValue existingValue;
                // The pair is removed only when the stored value equals item.Value; a key holding
                // a different value stays and false is returned.
                if (m_Dictionary.TryGetValue(item.Key, out existingValue))
                {
                    // Uses the default equality comparer, so a null stored value is compared
                    // rather than dereferenced.
                    if (EqualityComparer<TValue>.Default.Equals(existingValue, item.Value))
                        return m_Dictionary.Remove(item.Key);
                }

                return false;
            }
            finally
            {
                ReleaseWriterLock();
            }
        }

        public bool Remove(Predicate<TKey> predKey, Predicate<TValue> predValue)
        {
            // Returns true whenever it finishes, including for an empty dictionary. With both
            // predicates null nothing matches, and true is still returned.
            bool result = false;
            AcquireWriterLock();
            try
            {
                if (m_Dictionary.Keys.Count == 0)
                    return true;

                // Matching keys are gathered first and removed in a second loop, because changing
                // a Dictionary while enumerating its Keys can break that enumeration. If a
                // predicate throws, nothing has been removed yet, and the exception propagates
                // after the lock is released.
                List<TKey> keys = new List<TKey>();
                foreach (TKey key in m_Dictionary.Keys)
                {
                    bool found = false;
                    if (predKey != null)
                    {
                        found = predKey(key);
                    }

                    // The value predicate runs only when the key predicate is null or returned
                    // false. Example: for entries 1→"a" and 2→"b", with predKey k == 1 and
                    // predValue v == "b", key 1 matches on its key and key 2 on its value, so both
                    // are removed.
                    if (!found && predValue != null && predValue(m_Dictionary[key]))
                        found = true;

                    if (found)
                        keys.Add(key);
                }

                foreach (TKey key in keys)
                    m_Dictionary.Remove(key);

                result = true;
            }
            finally
            {
                ReleaseWriterLock();
            }

            return result;
        }

        /// <summary>
        /// Thread-safe acquisition
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            AcquireReaderLock();
            try
            {
                // A missing key returns false with value set to default(TValue); a null key throws
                // ArgumentNullException.
                return m_Dictionary.TryGetValue(key, out value);
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Thread-safe values collection acquisition
        /// </summary>
        public ICollection<TValue> Values
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    return m_Dictionary.Values;
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Thread-safe indexer
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public TValue this[TKey key]
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    // A missing key throws KeyNotFoundException, so TryGetValue is the way to
                    // probe.
                    return m_Dictionary[key];
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
            set
            {
                AcquireWriterLock();
                try
                {
                    // Inserts a missing key or overwrites an existing value, and never throws for
                    // a duplicate.
                    m_Dictionary[key] = value;
                }
                finally
                {
                    ReleaseWriterLock();
                }
            }
        }

        #endregion


        #region ICollection<KeyValuePair<TKey,TValue>> Members

        /// <summary>
        /// Clears the dictionary
        /// </summary>
        public void Clear()
        {
            AcquireWriterLock();
            try
            {
                m_Dictionary.Clear();
                // The event is raised inside the writer-lock section after the entries are
                // removed, with this dictionary as sender.
                if (OnClear != null)
                    OnClear(this, System.EventArgs.Empty);
            }
            finally
            {
                ReleaseWriterLock();
            }
        }

        #endregion


        #region ICollection Members

        public bool IsSynchronized
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    // Reports the wrapped Dictionary's flag, which Dictionary returns as false.
                    return ((ICollection)m_Dictionary).IsSynchronized;
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
        }

        public object SyncRoot
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    // Hands out the wrapped Dictionary's SyncRoot object.
                    return ((ICollection)m_Dictionary).SyncRoot;
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
        }

        #region ICollection<KeyValuePair<TKey,TValue>> Members

        /// <summary>
        /// Thread-safe copy to 
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            AcquireReaderLock();
            try
            {
                Int32 index = 0;
                // Enumerating this goes through GetEnumerator, so the written entries come from a
                // copy. They land from arrayIndex on, so three entries with arrayIndex 2 fill
                // slots 2, 3 and 4. An array that is too short throws IndexOutOfRangeException
                // after some slots may already have been written.
                foreach (KeyValuePair<TKey, TValue> item in this)
                    array[arrayIndex + index++] = item;
            }
            finally
            {
                ReleaseReaderLock();
            }
        }
        #endregion

        /// <summary>
        /// Thread-safe copy to
        /// </summary>
        /// <param name="array"></param>
        /// <param name="index"></param>
        public void CopyTo(Array array, int index)
        {
            // Delegates to ICollection.CopyTo on the Dictionary, which checks the array's rank,
            // bounds and element type before copying and throws an ArgumentException or one of its
            // subclasses when they do not fit.
            AcquireReaderLock();
            try
            {
                ((ICollection)m_Dictionary).CopyTo(array, index);
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Thread-safe count acquisition
        /// </summary>
        public int Count
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    // The value is a snapshot, and another thread may change the count as soon as
                    // the lock is released.
                    return m_Dictionary.Count;
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
        }

        #endregion


        #region ICollection<KeyValuePair<TKey,TValue>> Members
        /// <summary>
        /// ReadOnly == false
        /// </summary>
        public bool IsReadOnly
        {
            // This is a constant, since entries can always be added and removed.
            get { return false; }
        }
        #endregion


        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        /// <summary>
        /// Thread-safe enumeration
        /// This method returns the thread-safe KeyValuePair IEnumerator implementation and it does so by making a lock,
        /// building a copy from the dictionary up to the same point in time and enumerating this copy instead.
        /// This is thread-safe because the only point of actual access is within the GetEnumerator call and from that point and on 
        /// enumeration is on a detached copy.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            AcquireReaderLock();
            Dictionary<TKey, TValue> localDictionary;
            try
            {
                // Copying costs time and memory in proportion to the count on every enumeration.
                // In return, changes made during the foreach, including Add or Remove on this
                // dictionary from inside the loop, do not affect the walk and do not make it
                // throw.
                localDictionary = new Dictionary<TKey, TValue>(m_Dictionary);
            }
            finally
            {
                ReleaseReaderLock();
            }
            return localDictionary.GetEnumerator();
        }

        #endregion


        #region IEnumerable Members

        /// <summary>
        /// Thread-safe enumeration
        /// This method returns the thread-safe IEnumerator implementation and it does so by making a lock,
        /// building a copy from the dictionary up to the same point in time and enumerating this copy instead.
        /// This is thread-safe because the only point of actual access is within the GetEnumerator call and from that point and on 
        /// enumeration is on a detached copy.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Because this method contains yield return, none of its body runs at the call. The
            // lock is taken and the copy made on the first MoveNext, so the snapshot reflects the
            // dictionary at that moment, and an enumerator that is never advanced never takes the
            // lock.
            AcquireReaderLock();
            Dictionary<TKey, TValue> localDictionary;
            try
            {
                localDictionary = new Dictionary<TKey, TValue>(m_Dictionary);
            }
            finally
            {
                ReleaseReaderLock();
            }

            foreach (var item in localDictionary)
                yield return item;
        }

        #endregion


        #region IDictionary Members

        bool IDictionary.IsFixedSize
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    // Dictionary reports false because it can grow.
                    return ((IDictionary)m_Dictionary).IsFixedSize;
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Thread-safe IDictionary keys grab
        /// </summary>
        ICollection IDictionary.Keys
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    return ((IDictionary)m_Dictionary).Keys;
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Thread-safe IDictionary values collection grab
        /// </summary>
        ICollection IDictionary.Values
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    return ((IDictionary)m_Dictionary).Values;
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Thread-safe IDictionary indexer
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        object IDictionary.this[object key]
        {
            get
            {
                AcquireReaderLock();
                try
                {
                    // Unlike the generic indexer, this returns null for a missing key or a key of
                    // the wrong type instead of throwing.
                    return ((IDictionary)m_Dictionary)[key];
                }
                finally
                {
                    ReleaseReaderLock();
                }
            }
            set
            {
                // Throws ArgumentNullException for a null key, and ArgumentException when the key
                // or value is not of type TKey or TValue; a null value is accepted when TValue
                // allows null.
                AcquireWriterLock();
                try
                {
                    ((IDictionary)m_Dictionary)[key] = value;
                }
                finally
                {
                    ReleaseWriterLock();
                }
            }
        }

        /// <summary>
        /// Thread-safe dictionary add method
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void IDictionary.Add(object key, object value)
        {
            // Applies the same type checks as the indexer setter, and also throws
            // ArgumentException for a key that is already present.
            AcquireWriterLock();
            try
            {
                ((IDictionary)m_Dictionary).Add(key, value);
            }
            finally
            {
                ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Thread-safe Contains of IDictionary interface
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool IDictionary.Contains(object key)
        {
            AcquireReaderLock();
            try
            {
                // A key of another type returns false instead of throwing.
                return ((IDictionary)m_Dictionary).Contains(key);
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Returns the underlying dictionary's IDictionaryEnumerator, obtained under a reader lock.
        /// </summary>
        /// <returns></returns>
        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            AcquireReaderLock();
            try
            {
                // No copy is made here, unlike in the generic GetEnumerator, so adding entries
                // while this enumerator is being walked makes its MoveNext throw
                // InvalidOperationException.
                return ((IDictionary)m_Dictionary).GetEnumerator();
            }
            finally
            {
                ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Thread-safe removal
        /// </summary>
        /// <param name="key"></param>
        void IDictionary.Remove(object key)
        {
            // A key of another type is ignored and nothing is removed; a null key throws
            // ArgumentNullException.
            AcquireWriterLock();
            try
            {
                ((IDictionary)m_Dictionary).Remove(key);
            }
            finally
            {
                ReleaseWriterLock();
            }
        }

        #endregion
    }
}
