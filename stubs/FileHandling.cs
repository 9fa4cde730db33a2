// Stand-in for TDM's file handling contracts.
using System;
using System.IO;

namespace TDM.Mapping.Tool.DataContracts.FileHandling
{
    /// <summary>
    /// Kind of file asked of a package; null means the whole package
    /// </summary>
    public enum MappingFileType
    {
    }

    /// <summary>
    /// A new folder under the temp path, deleted with its content on Dispose
    /// </summary>
    public class TemporaryDirectory : IDisposable
    {
        public DirectoryInfo DirectoryInfo { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));

        public void Dispose()
        {
            DirectoryInfo.Delete(true);
        }
    }
}
