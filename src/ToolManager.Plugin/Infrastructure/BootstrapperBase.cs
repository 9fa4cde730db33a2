using System.Windows.Forms;
using TDM.Cam.GenericCamUI;
using TDM.CamData.Repository.Contracts;

namespace Infrastructure
{
    /// <summary>
    /// Base of a tool manager plug-in that the CAM loads
    /// </summary>
    public abstract class BootstrapperBase
    {
        /// <summary>
        /// Window that TDM's tool browser is shown in
        /// </summary>
        public Form ToolManagerForm { get; } = new Form { Text = "Tool Manager" };

        /// <summary>
        /// TDM's bootstrapper, made on the first Initialize
        /// </summary>
        public Bootstrapper ToolManagerBootstrapper { get; set; }

        /// <summary>
        /// Repository of TDM's tool data; the CAM may set it before Initialize
        /// </summary>
        public ICamDataRepository CamDataRepository { get; set; }

        /// <summary>
        /// Initializes the plug-in
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Shows the tool browser
        /// </summary>
        public abstract void Dispatch();

        /// <summary>
        /// Unloads the plug-in
        /// </summary>
        public abstract void UnLoad();
    }
}
