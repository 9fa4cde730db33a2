// Stand-in for TDM's CAM data service contract.
namespace TDM.Cam.DataService.Contracts
{
    /// <summary>
    /// Filter of a tool query
    /// </summary>
    public class RequestFilter
    {
        public string CamClass { get; set; }
    }
}
