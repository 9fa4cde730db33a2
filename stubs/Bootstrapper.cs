// Stand-in for TDM's generic CAM UI: Run reads TDM's data (TdmDataFolder in the plug-in's config unless
// a repository was set) and fills the form with the tools and an Import button handing on the picked ones.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TDM.Cam.DataService.Contracts;
using TDM.CamData.Repository;
using TDM.CamData.Repository.Contracts;
using TDM.Mapping.Tool.DataContracts.Models;

namespace TDM.Cam.GenericCamUI
{
    /// <summary>
    /// TDM's tool browser in a form of the CAM
    /// </summary>
    public class Bootstrapper : IDisposable
    {
        private readonly Form _form;
        private readonly string _pluginPath;
        private ICamDataRepository _camDataRepository;

        public Bootstrapper(Form form, string pluginPath, CultureInfo culture)
        {
            _form = form;
            _pluginPath = pluginPath;
        }

        public Func<IEnumerable<Tool>, bool> ImportSelectedToolsAtOnceHandler { get; set; }

        public void Run()
        {
            if (_camDataRepository == null)
            {
                var settings = ConfigurationManager.OpenExeConfiguration(_pluginPath).AppSettings.Settings;
                _camDataRepository = new FolderCamDataRepository(settings["TdmDataFolder"].Value);
            }
            var toolList = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, DisplayMember = "Id" };
            toolList.Items.AddRange(_camDataRepository.GetTools(new RequestFilter()).ToArray());
            var importButton = new Button { Text = "Import", Dock = DockStyle.Bottom };
            importButton.Click += (sender, e) => ImportSelectedToolsAtOnceHandler(toolList.SelectedItems.Cast<Tool>().ToList());
            _form.Controls.Add(toolList);
            _form.Controls.Add(importButton);
        }

        public ICamDataRepository GetCamDataRepository()
        {
            return _camDataRepository;
        }

        public void SetCamDataRepository(ICamDataRepository camDataRepository)
        {
            _camDataRepository = camDataRepository;
        }

        public void Dispose()
        {
            _form.Dispose();
        }
    }
}
