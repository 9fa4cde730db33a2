// Stand-in for TDM's tool data contract.
namespace TDM.Mapping.Tool.DataContracts.Models
{
    /// <summary>
    /// A tool of TDM
    /// </summary>
    public class Tool
    {
        public string Id { get; set; }

        public string AssetId { get; set; }

        public string CamClass { get; set; }
    }
}
