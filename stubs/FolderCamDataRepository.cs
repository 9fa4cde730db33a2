// Stand-in for the TDM server: tool data from a folder holding tools.xml (a List<Tool> as
// XmlSerializer writes it) and one <AssetId>.zip file package a tool.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using TDM.Cam.DataService.Contracts;
using TDM.CamData.Repository.Contracts;
using TDM.Mapping.Tool.DataContracts.FileHandling;
using TDM.Mapping.Tool.DataContracts.Models;

namespace TDM.CamData.Repository
{
    /// <summary>
    /// Tool data read from a folder
    /// </summary>
    public class FolderCamDataRepository : ICamDataRepository
    {
        private readonly string _folder;

        public FolderCamDataRepository(string folder)
        {
            _folder = folder;
        }

        public Tool GetTool(string id)
        {
            return ReadTools().FirstOrDefault(tool => tool.Id == id);
        }

        public IEnumerable<Tool> GetTools(RequestFilter filter)
        {
            return ReadTools().Where(tool => string.IsNullOrEmpty(filter.CamClass) || tool.CamClass == filter.CamClass);
        }

        public Stream GetFilePackage(string assetId, MappingFileType? fileType)
        {
            return new MemoryStream(File.ReadAllBytes(Path.Combine(_folder, assetId + ".zip")));
        }

        private List<Tool> ReadTools()
        {
            using (var stream = File.OpenRead(Path.Combine(_folder, "tools.xml")))
            {
                return (List<Tool>)new XmlSerializer(typeof(List<Tool>)).Deserialize(stream);
            }
        }
    }
}
