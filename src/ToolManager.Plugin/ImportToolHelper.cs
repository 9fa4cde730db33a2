/*
 * Fetches a tool's file package from the CAM data repository, unzips it into a temporary directory
 * and passes the tool and that folder to the Eureka access layer to create the CAM tool.
 */
using Ionic.Zip;
using System.Configuration;
using System.Windows.Forms;
using TDM.CamData.Repository.Contracts;
using TDM.Mapping.Tool.DataContracts.FileHandling;
using TDM.Mapping.Tool.DataContracts.Models;
using EurekaAccess;

namespace ToolManager.Plugin
{
    public class ImportToolHelper
    {
        private readonly ICamDataRepository _camDataRepository;

        public ImportToolHelper(ICamDataRepository camDataRepository)
        {
            _camDataRepository = camDataRepository;
        }

        public bool ImportTool(Tool tool, Configuration config)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Both the zip and the temporary directory are disposed when the import returns or
            // throws, so extracted files exist only while DoImportTool runs.
            using (var zip = ZipFile.Read(_camDataRepository.GetFilePackage(tool.AssetId, null)))
            using (var tmpDirectory = new TemporaryDirectory())
            {
                zip.ExtractAll(tmpDirectory.DirectoryInfo.FullName);

                return DoImportTool(tool, tmpDirectory.DirectoryInfo, config);
            }
        }

        private bool DoImportTool(Tool tool, System.IO.DirectoryInfo assetsFolder, Configuration config)
        {
            TDM2EurekaAccess tdmEurAccess = new TDM2EurekaAccess(config, "");
            tdmEurAccess.CreateCamTool(tool, assetsFolder.FullName);
            return true;
        }
    }
}
