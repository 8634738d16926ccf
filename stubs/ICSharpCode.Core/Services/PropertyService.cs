// Stand-in for ICSharpCode.Core's property service: IPropertyService, its base implementation
// PropertyServiceImpl (saved to a file in the config directory) and the static PropertyService.
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace ICSharpCode.Core
{
    /// <summary>
    /// The program's saved settings. The service also reports language changes.
    /// </summary>
    public interface IPropertyService : ILanguageTypeChanged
    {
        /// <summary>The folder the settings file is kept in.</summary>
        DirectoryName ConfigDirectory { get; }

        T Get<T>(string key, T defaultValue);

        void Set<T>(string key, T value);
    }

    /// <summary>
    /// Settings kept in "&lt;propertiesName&gt;.xml" in the config directory: read when created,
    /// written after every change.
    /// </summary>
    public class PropertyServiceImpl : IPropertyService
    {
        readonly DirectoryName configDirectory;
        readonly string propertiesName;
        readonly Properties properties = new Properties();
        readonly object saveLock = new object();

        public PropertyServiceImpl(DirectoryName configDirectory, DirectoryName dataDirectory, string propertiesName)
        {
            if (configDirectory == null)
                throw new ArgumentNullException("configDirectory");
            if (string.IsNullOrEmpty(propertiesName))
                throw new ArgumentNullException("propertiesName");
            this.configDirectory = configDirectory;
            this.propertiesName = propertiesName;
            Load();
        }

        public event LanguageTypeChangedEnentHandle LanguageTypeChanged;

        public DirectoryName ConfigDirectory
        {
            get { return configDirectory; }
        }

        string PropertiesFileName
        {
            get { return Path.Combine(configDirectory, propertiesName + ".xml"); }
        }

        public T Get<T>(string key, T defaultValue)
        {
            return properties.Get(key, defaultValue);
        }

        public void Set<T>(string key, T value)
        {
            properties.Set(key, value);
            Save();
        }

        /// <summary>
        /// Reads the settings file if it exists.
        /// </summary>
        void Load()
        {
            string fileName = PropertiesFileName;
            if (!File.Exists(fileName))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            if (doc.DocumentElement != null)
                properties.ReadProperties(doc.DocumentElement);
        }

        /// <summary>
        /// Writes the settings to their file (through a temporary file, so a failed write keeps the old one).
        /// </summary>
        public virtual void Save()
        {
            lock (saveLock)
            {
                Directory.CreateDirectory(configDirectory);
                string fileName = PropertiesFileName;
                string tempFile = fileName + ".tmp";
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
                using (XmlWriter writer = XmlWriter.Create(tempFile, settings))
                {
                    writer.WriteStartElement("Properties");
                    properties.WriteProperties(writer);
                    writer.WriteEndElement();
                }
                if (File.Exists(fileName))
                    File.Delete(fileName);
                File.Move(tempFile, fileName);
            }
        }

        /// <summary>
        /// Raises <see cref="LanguageTypeChanged"/>; called by <see cref="ResourceService.CurrentLanguage"/>.
        /// </summary>
        protected internal virtual void OnLanguageTypeChanged(LanguageTypeChangedEnentArgs e)
        {
            LanguageTypeChangedEnentHandle handler = LanguageTypeChanged;
            if (handler != null)
                handler(this, e);
        }
    }

    /// <summary>
    /// Static access to the registered <see cref="IPropertyService"/>.
    /// </summary>
    public static class PropertyService
    {
        static IPropertyService Service
        {
            get { return ServiceSingleton.GetRequiredService<IPropertyService>(); }
        }

        /// <summary>The folder the settings are kept in.</summary>
        public static string ConfigDirectory
        {
            get { return Service.ConfigDirectory; }
        }

        public static T Get<T>(string key, T defaultValue)
        {
            return Service.Get(key, defaultValue);
        }

        public static void Set<T>(string key, T value)
        {
            Service.Set(key, value);
        }
    }
}
