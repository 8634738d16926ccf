// Stand-in for ICSharpCode.Core.Properties: a string-keyed set of values, used for codon attributes and saved settings.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Keys and values. Values are kept as invariant strings, so they can be saved to XML and read
    /// back as the type that <see cref="Get{T}"/> asks for.
    /// </summary>
    public class Properties
    {
        readonly object syncRoot = new object();
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        readonly List<string> keys = new List<string>();

        /// <summary>
        /// The value as a string; "" when the key is missing. Setting null removes the key.
        /// </summary>
        public string this[string key]
        {
            get
            {
                lock (syncRoot)
                {
                    string value;
                    return values.TryGetValue(key, out value) ? value : "";
                }
            }
            set
            {
                lock (syncRoot)
                {
                    if (value == null)
                    {
                        RemoveCore(key);
                        return;
                    }
                    if (!values.ContainsKey(key))
                        keys.Add(key);
                    values[key] = value;
                }
            }
        }

        public bool Contains(string key)
        {
            lock (syncRoot)
                return values.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            lock (syncRoot)
                return RemoveCore(key);
        }

        bool RemoveCore(string key)
        {
            keys.Remove(key);
            return values.Remove(key);
        }

        /// <summary>
        /// Reads a value as T; the default when the key is missing or its text does not convert.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            string text;
            lock (syncRoot)
            {
                if (!values.TryGetValue(key, out text))
                    return defaultValue;
            }
            try
            {
                if (typeof(T) == typeof(string))
                    return (T)(object)text;
                if (typeof(T).IsEnum)
                    return (T)Enum.Parse(typeof(T), text, true);
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                return (T)converter.ConvertFromInvariantString(text);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Stores a value as its invariant string; null removes the key.
        /// </summary>
        public void Set<T>(string key, T value)
        {
            if (value == null)
            {
                Remove(key);
                return;
            }
            object boxed = value;
            string text = boxed as string;
            if (text == null)
            {
                if (boxed is IFormattable && !(boxed is Enum))
                    text = ((IFormattable)boxed).ToString(null, CultureInfo.InvariantCulture);
                else
                    text = TypeDescriptor.GetConverter(boxed.GetType()).ConvertToInvariantString(boxed);
            }
            this[key] = text;
        }

        /// <summary>
        /// Writes every key as a &lt;Property key="" value=""/&gt; element of the writer's current element.
        /// </summary>
        internal void WriteProperties(XmlWriter writer)
        {
            lock (syncRoot)
            {
                foreach (string key in keys)
                {
                    writer.WriteStartElement("Property");
                    writer.WriteAttributeString("key", key);
                    writer.WriteAttributeString("value", values[key]);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Reads the &lt;Property key="" value=""/&gt; children of an element.
        /// </summary>
        internal void ReadProperties(XmlElement element)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child != null && child.Name == "Property" && child.HasAttribute("key"))
                    this[child.GetAttribute("key")] = child.GetAttribute("value");
            }
        }
    }
}
