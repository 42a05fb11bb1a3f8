/*
 * Wraps a Dictionary so it can be stored as a flat list of alternating keys and values and rebuilt
 * from that list on first use. The isDeserialized flag ties the two forms together: while it is
 * false, the list is the current data. Every dictionary member first calls DeserializeIfNecessary,
 * which copies the list into the dictionary and sets the flag. Once the flag is set, reading
 * SerializeableDictionaryData regenerates the list from the dictionary, and assigning it clears
 * the flag so the next member access rebuilds again.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    [Serializable]
    public class SerialDictionary<TKey, TValue> : ICloneable
    {
        private readonly Dictionary<TKey, TValue> data = new Dictionary<TKey, TValue>();
        /// <summary>
        /// False while the flat list holds data not yet copied into the dictionary. A new instance
        /// starts false with an empty list, so its first access copies nothing and just sets the
        /// flag.
        /// </summary>
        private bool isDeserialized = false;
        private List<object> _serializeableData = new List<object>();

        public SerialDictionary()
        {
        }

        /// <summary>
        /// Reading this property rebuilds the flat list from the dictionary once it is loaded, for
        /// example {a:1, b:2} becomes [a, 1, b, 2]. Setting it stores the list so it can be
        /// rebuilt into the dictionary later.
        /// </summary>
        public List<object> SerializeableDictionaryData
        {
            get
            {               
                // Before the rebuild, the stored list is returned as it was set, so data that has
                // not been touched round-trips unchanged.
                if (!isDeserialized)
                    return _serializeableData;
                _serializeableData.Clear();
                foreach (var kvp in data)
                {
                    _serializeableData.Add(kvp.Key);
                    _serializeableData.Add(kvp.Value);
                }

                return _serializeableData; 
            }
            set
            {
                // A null assignment leaves an empty list in place rather than storing null, so the
                // rebuild loop still has a list to walk.
                _serializeableData.Clear();
                if (value != null)
                {
                    _serializeableData = value;
                }

                isDeserialized = false;
            }
        }

        private void DeserializeIfNecessary()
        {
            // serializer will call default constructor, then this private member will be set
            if (!isDeserialized)
            {
                // The list must hold an even number of items alternating key then value. An odd
                // count runs past the end, an item of the wrong type fails the cast, and a
                // repeated key makes Dictionary.Add throw.
                for (int i = 0; i < _serializeableData.Count; i += 2)
                {
                    TKey key = (TKey)_serializeableData[i];
                    TValue val = (TValue)_serializeableData[i + 1];
                    data.Add(key, val);
                }

                isDeserialized = true;
            }
        }

        #region IDictionary<TKey,TValue> Members

        public bool ContainsKey(TKey key)
        {
            DeserializeIfNecessary();
            return data.ContainsKey(key);
        }

        public void Add(TKey key, TValue value)
        {
            DeserializeIfNecessary();
            data.Add(key, value);
        }

        public bool Remove(TKey key)
        {
            DeserializeIfNecessary();
            return data.Remove(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            DeserializeIfNecessary();
            return data.TryGetValue(key, out value);
        }

        [XmlIgnore]
        public TValue this[TKey key]
        {
            get
            {
                DeserializeIfNecessary();
                return data[key];
            }
            set
            {
                DeserializeIfNecessary();
                data[key] = value;
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                DeserializeIfNecessary();
                return data.Keys;
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                DeserializeIfNecessary();
                return data.Values;
            }
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            DeserializeIfNecessary();
            return data.GetEnumerator();
        }

        #endregion

        #region ICollection<KeyValuePair<TKey,TValue>> Members

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            DeserializeIfNecessary();
            data.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            DeserializeIfNecessary();
            data.Clear();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            DeserializeIfNecessary();
            // A pair counts only if the key exists and its stored value Equals the given value;
            // the key alone is not enough.
            if (data.ContainsKey(item.Key))
                if (data[item.Key].Equals(item.Value))
                    return true;
            return false;
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            DeserializeIfNecessary();
            int i = 0;
            foreach (KeyValuePair<TKey, TValue> item in data)
            {
                // Entries go to consecutive slots from arrayIndex in the dictionary's enumeration
                // order, with no size check beyond the array's own bounds.
                array[i + arrayIndex] = item;
                i++;
            }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            DeserializeIfNecessary();
            if (data.ContainsKey(item.Key))
                if (data[item.Key].Equals(item.Value))
                {
                    data.Remove(item.Key);
                    return true;
                }

            return false;
        }

        public int Count
        {
            get
            {
                DeserializeIfNecessary();
                return data.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            DeserializeIfNecessary();
            SerialDictionary<TKey, TValue> newSerialDictionary = new SerialDictionary<TKey, TValue>();
            // if the value type supports ICloneable, we'll use it to copy the values
            bool cloneableValues = typeof(ICloneable).IsAssignableFrom(typeof(TValue));
            foreach (KeyValuePair<TKey, TValue> kvp in data)
            {
                TValue val;
                if (cloneableValues && kvp.Value != null)
                    val = (TValue)((ICloneable)kvp.Value).Clone();
                else
                    val = kvp.Value;
                newSerialDictionary.Add(kvp.Key, val);
            }
            return newSerialDictionary;
        }

        #endregion Clone
    }
}
