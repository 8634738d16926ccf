// Stand-in for ICSharpCode.Core.ResourceService: strings and images from the registered resource
// managers, per language, and the current language; plus ResourceNotFoundException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Strings and images from resource managers that the program and its add-ins register.
    /// A name is looked up in the sets registered for the current language (the latest first),
    /// then in the neutral sets, then in the sets registered as fallback for every language.
    /// </summary>
    public static class ResourceService
    {
        sealed class Entry
        {
            public ResourceManager Manager;
            public LanguageType Language;
            public bool IsFallback;
        }

        static readonly object syncRoot = new object();
        static readonly List<Entry> stringEntries = new List<Entry>();
        static readonly List<Entry> imageEntries = new List<Entry>();
        static readonly List<ResourceManager> neutralStrings = new List<ResourceManager>();
        static readonly List<ResourceManager> neutralImages = new List<ResourceManager>();
        static LanguageType currentLanguage = DefaultLanuage;
        static volatile bool isLanguageChanged;

        /// <summary>
        /// The language of the neutral resources, used until another is chosen.
        /// </summary>
        public static LanguageType DefaultLanuage
        {
            get { return LanguageType.Chinese; }
        }

        /// <summary>
        /// The language strings and images are looked up in. A change sets
        /// <see cref="IsLanguageChanged"/> and raises the property service's LanguageTypeChanged.
        /// </summary>
        public static LanguageType CurrentLanguage
        {
            get { lock (syncRoot) return currentLanguage; }
            set
            {
                lock (syncRoot)
                {
                    if (currentLanguage == value)
                        return;
                    currentLanguage = value;
                }
                isLanguageChanged = true;
                PropertyServiceImpl propertyService = ServiceSingleton.GetRequiredService<IPropertyService>(false) as PropertyServiceImpl;
                if (propertyService != null)
                    propertyService.OnLanguageTypeChanged(new LanguageTypeChangedEnentArgs(value));
            }
        }

        /// <summary>
        /// Set when the language changed; the windows clear it after they have re-read their texts.
        /// </summary>
        public static bool IsLanguageChanged
        {
            get { return isLanguageChanged; }
            set { isLanguageChanged = value; }
        }

        public static void RegisterNeutralStrings(ResourceManager stringManager)
        {
            if (stringManager == null)
                throw new ArgumentNullException("stringManager");
            lock (syncRoot)
                neutralStrings.Insert(0, stringManager);
        }

        public static void RegisterNeutralImages(ResourceManager imageManager)
        {
            if (imageManager == null)
                throw new ArgumentNullException("imageManager");
            lock (syncRoot)
                neutralImages.Insert(0, imageManager);
        }

        /// <summary>
        /// Registers the string resources <paramref name="baseResourceName"/> of an assembly for a
        /// language; with <paramref name="isFallback"/> they also serve every other language when
        /// its own sets lack a name.
        /// </summary>
        public static void RegisterStrings(string baseResourceName, Assembly assembly, LanguageType language, bool isFallback)
        {
            Register(stringEntries, baseResourceName, assembly, language, isFallback);
        }

        /// <summary>
        /// Registers the image resources <paramref name="baseResourceName"/> of an assembly, as
        /// <see cref="RegisterStrings"/> does for strings.
        /// </summary>
        public static void RegisterImages(string baseResourceName, Assembly assembly, LanguageType language, bool isFallback)
        {
            Register(imageEntries, baseResourceName, assembly, language, isFallback);
        }

        static void Register(List<Entry> entries, string baseResourceName, Assembly assembly, LanguageType language, bool isFallback)
        {
            if (baseResourceName == null)
                throw new ArgumentNullException("baseResourceName");
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            Entry entry = new Entry { Manager = new ResourceManager(baseResourceName, assembly), Language = language, IsFallback = isFallback };
            lock (syncRoot)
                entries.Insert(0, entry);
        }

        /// <summary>
        /// Gets a string; throws <see cref="ResourceNotFoundException"/> when no registered set has it.
        /// </summary>
        public static string GetString(string name)
        {
            object value = Find(stringEntries, neutralStrings, name, true);
            if (value == null)
                throw new ResourceNotFoundException("string >" + name + "<");
            return (string)value;
        }

        /// <summary>
        /// Gets an image (a bitmap or an icon); null when no registered set has it.
        /// </summary>
        public static object GetImageResource(string name)
        {
            return Find(imageEntries, neutralImages, name, false);
        }

        static object Find(List<Entry> entries, List<ResourceManager> neutral, string name, bool isString)
        {
            List<ResourceManager> order = new List<ResourceManager>();
            lock (syncRoot)
            {
                foreach (Entry entry in entries)
                    if (entry.Language == currentLanguage)
                        order.Add(entry.Manager);
                order.AddRange(neutral);
                foreach (Entry entry in entries)
                    if (entry.IsFallback && entry.Language != currentLanguage)
                        order.Add(entry.Manager);
            }
            foreach (ResourceManager manager in order)
            {
                object value;
                try
                {
                    value = isString ? manager.GetString(name, CultureInfo.InvariantCulture) : manager.GetObject(name, CultureInfo.InvariantCulture);
                }
                catch (MissingManifestResourceException)
                {
                    continue;
                }
                if (value != null)
                    return value;
            }
            return null;
        }
    }

    /// <summary>
    /// A string or image that no registered resource set holds.
    /// </summary>
    [Serializable]
    public class ResourceNotFoundException : Exception
    {
        public ResourceNotFoundException(string resource)
            : base("Resource not found : " + resource)
        {
        }
    }
}
