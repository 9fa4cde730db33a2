// Stand-in for TDM's CAM data repository contract: GetTool gives null for an unknown id, GetFilePackage a zip.
using System.Collections.Generic;
using System.IO;
using TDM.Cam.DataService.Contracts;
using TDM.Mapping.Tool.DataContracts.FileHandling;
using TDM.Mapping.Tool.DataContracts.Models;

namespace TDM.CamData.Repository.Contracts
{
    /// <summary>
    /// Tool data of a TDM server
    /// </summary>
    public interface ICamDataRepository
    {
        Tool GetTool(string id);

        IEnumerable<Tool> GetTools(RequestFilter filter);

        Stream GetFilePackage(string assetId, MappingFileType? fileType);
    }
}
