using System.Configuration;
using System.Globalization;
using System.IO;
using TDM.Mapping.Tool.DataContracts.Models;

namespace EurekaAccess
{
    /// <summary>
    /// Puts TDM's tools into Eureka
    /// </summary>
    public class TDM2EurekaAccess
    {
        private readonly Configuration _config;
        private readonly string _cultureName;

        /// <summary>
        /// Creates the access with the plug-in's configuration and the CAM's culture name
        /// </summary>
        public TDM2EurekaAccess(Configuration config, string cultureName)
        {
            _config = config;
            _cultureName = cultureName;
        }

        /// <summary>
        /// Gets the CAM's interface language, else the current UI culture
        /// </summary>
        public CultureInfo GetCamInterfaceLanguage()
        {
            // A null or empty name falls back to the UI culture; an unknown name makes CultureInfo
            // throw.
            return string.IsNullOrEmpty(_cultureName) ? CultureInfo.CurrentUICulture : new CultureInfo(_cultureName);
        }

        /// <summary>
        /// Copies the files of a tool's package, extracted in assetsFolder, into Eureka's tool folder
        /// </summary>
        public void CreateCamTool(Tool tool, string assetsFolder)
        {
            var toolFolder = Path.Combine(_config.AppSettings.Settings["EurekaToolFolder"].Value, tool.Id);
            foreach (var file in Directory.GetFiles(assetsFolder, "*", SearchOption.AllDirectories))
            {
                // Drops the assets folder and its separator to keep the relative path, e.g.
                // "holder\A2.stp" lands in "<EurekaToolFolder>\T2\holder\A2.stp".
                var target = Path.Combine(toolFolder, file.Substring(assetsFolder.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // Overwrites, so importing a tool again replaces its earlier files.
                File.Copy(file, target, true);
            }
        }
    }
}
