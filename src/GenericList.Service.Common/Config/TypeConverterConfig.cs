using System.IO;
using System.Xml.Linq;

namespace GenericList.Service.Common.Config
{
    /// <summary>
    /// Type converter configuration (TypeConverter.xml).
    /// </summary>
    public class TypeConverterConfig
    {
        private static XDocument config;

        /// <summary>
        /// Loads the configuration file and keeps it loaded.
        /// </summary>
        /// <param name="configPath">configuration directory</param>
        /// <param name="fileName">file name</param>
        public static void Load(string configPath, string fileName)
        {
            config = XDocument.Load(Path.Combine(configPath, fileName));
        }
    }
}
