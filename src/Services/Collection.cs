using System.Collections.Generic;

namespace galvato.MicrosoftOfficeAddin.Services
{
    /// <summary>
    /// Named values, and named collections of them, for a server object's parameter: Dictionary
    /// holds each nested collection as its own dictionary, so the whole serializes as one JSON
    /// object.
    /// </summary>
    public class Collection
    {
        private readonly Dictionary<string, object> _dictionary = new Dictionary<string, object>();

        public Dictionary<string, object> Dictionary => _dictionary;

        /// <summary>
        /// A later value with the same name replaces the earlier one.
        /// </summary>
        public void Add(string name, object value)
        {
            _dictionary[name] = value;
        }

        public Collection AddCollection(string name)
        {
            var collection = new Collection();
            _dictionary[name] = collection.Dictionary;
            return collection;
        }
    }
}
