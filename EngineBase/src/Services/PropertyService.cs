using ICSharpCode.Core;

namespace EngineBase.Services
{
    /// <summary>
    /// The program's property service: the core's, with its properties file named by the
    /// start-up under the configuration directory.
    /// </summary>
    public class PropertyService : PropertyServiceImpl
    {
        public PropertyService(DirectoryName configDirectory, DirectoryName dataDirectory, string propertiesName)
            : base(configDirectory, dataDirectory, propertiesName)
        {
        }
    }
}
