/*
 * Entry point for the tool manager plugin. Initialize sets the thread cultures from the Eureka
 * interface on every call. On its first run it also builds the form, loads the plugin's .config,
 * runs the bootstrapper and registers a handler that opens ExportTool for the selected tools.
 * Dispatch shows the form, QueryToolByToolId imports one tool and returns a status code, and
 * QueryToolByCamClass returns the ids of matching tools. Each of these entry points calls
 * Initialize first, and errorDuringInitialization carries setup failures forward to later callers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using System.Configuration;
using System.Collections.Generic;
using System.Threading.Tasks;
using TDM.Cam.DataService.Contracts;
using TDM.Cam.GenericCamUI;
using TDM.External.Logger;
using TDM.Mapping.Tool.DataContracts.Models;
using Infrastructure;
using EurekaAccess;

namespace ToolManager.Plugin
{
    public class ToolManagerBootstrapper : BootstrapperBase
    {
        private ImportToolHelper _importToolHelper;
        private Configuration _config;
        private TDM2EurekaAccess _eurekaAccess;
        /// <summary>
        /// Status codes returned by QueryToolByToolId; zero means the import succeeded.
        /// </summary>
        public const int ERROR_TOOL_NOT_FOUND = 1000;
        public const int ERROR_READING_TOOL = 1001;
        public const int ERROR_INITIALIZING_CONNECTION = 1002;
        private string cultureName;
        /// <summary>
        /// Assigned only during the first-run setup in Initialize and never reset afterwards, so a
        /// failure there keeps being reported on later calls.
        /// </summary>
        public bool errorDuringInitialization;

        /// <summary>
        /// Sets culture name
        /// </summary>
        public void SetCultureName(string name)
        {
            cultureName = name;
        }

        /// <summary>
        /// Initializes bootstrapper
        /// </summary>
        public override void Initialize()
        {
            // _config is assigned only further down in the first-run setup, so this line uses the
            // value loaded by an earlier call, if there was one.
            _eurekaAccess = new TDM2EurekaAccess(_config, cultureName);

            CultureInfo currentCultureInfo = _eurekaAccess.GetCamInterfaceLanguage();

            Thread.CurrentThread.CurrentUICulture = currentCultureInfo;
            Thread.CurrentThread.CurrentCulture = currentCultureInfo;

            // The setup block runs only while ToolManagerBootstrapper is unset, so later calls
            // skip it and only reapply the culture.
            if (ToolManagerBootstrapper == null)
            {
                errorDuringInitialization = false;
                var asspath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "ToolManager.Plugin.dll");
                // A missing plugin config is logged and flagged, but setup carries on instead of
                // returning.
                if (!File.Exists(asspath + ".config"))
                {
                    Logger.WriteLine(System.Diagnostics.TraceEventType.Error, "ToolManager.Plugin.dll.config does not exist in directory " + asspath + ".config");
                    errorDuringInitialization = true;
                }
                
                // Create the custom Form  
                ToolManagerBootstrapper = new Bootstrapper(ToolManagerForm, asspath, Thread.CurrentThread.CurrentUICulture);
                // Subscribe to closing to not really close down  
                ToolManagerForm.FormClosing += delegate(object sender, FormClosingEventArgs e)
                {
                    if (e.CloseReason == CloseReason.UserClosing)
                    {
                        e.Cancel = true;
                        if (ToolManagerForm != null)
                        {
                            ToolManagerForm.Visible = false;
                        }
                    }
                };

                // Opening by the dll path reads ToolManager.Plugin.dll.config, the file checked
                // above.
                _config = ConfigurationManager.OpenExeConfiguration(asspath);

                try
                {
                    // With no repository, the bootstrapper runs first and the repository is taken
                    // from it; with one, it is injected before Run so the bootstrapper uses it.
                    if (CamDataRepository == null)
                    {
                        // run bootstrapper
                        ToolManagerBootstrapper.Run();
                        // set cam data repository late bonding
                        CamDataRepository = ToolManagerBootstrapper.GetCamDataRepository();
                    }
                    else
                    {
                        ToolManagerBootstrapper.SetCamDataRepository(CamDataRepository);
                        ToolManagerBootstrapper.Run();
                    }

                }
                catch (Exception e)
                {
                    Logger.WriteLine(System.Diagnostics.TraceEventType.Error, "Failed to Run ToolManagerBootstrapper \n " + e.Message);
                    errorDuringInitialization = true;
                }

                try
                {
                    // The helper is built from the bootstrapper's repository even if Run failed
                    // above; an exception here is caught and flagged like a run failure.
                    _importToolHelper = new ImportToolHelper(ToolManagerBootstrapper.GetCamDataRepository());

                    // The handler always returns true: ExportTool failures are only logged, and
                    // the dialog is disposed only when ShowDialog returns normally.
                    ToolManagerBootstrapper.ImportSelectedToolsAtOnceHandler = tools =>
                    {
                        try
                        {
                            var exportTool = new ExportTool(tools, _importToolHelper, _config);
                            exportTool.ShowDialog();
                            exportTool.Dispose();
                        }
                        catch (Exception e)
                        {
                            Logger.WriteLine(System.Diagnostics.TraceEventType.Error, "Failed to Run ExportTool \n " + e.Message);
                        }
                        return true;
                    };
                }
                catch (Exception e)
                {
                    Logger.WriteLine(System.Diagnostics.TraceEventType.Error, "Failed to Run ToolManagerBootstrapper.ImportHandler \n " + e.Message);
                    errorDuringInitialization = true;
                }
            }
        }

        /// <summary>
        /// Loads tools to Cam 
        /// </summary>
        public override void Dispatch()
        {
            Initialize();
            try
            {
                // ShowDialog is called only when the form is hidden, so an already open form is
                // not shown again; any error goes to the user in a message box.
                if (!ToolManagerForm.Visible)
                {
                    ToolManagerForm.ShowDialog();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Unexpected Error: " + e.Message);
            }
        }

        /// <summary>
        /// Unloads all active Forms
        /// </summary>
        public override void UnLoad()
        {
            ToolManagerBootstrapper.Dispose();
        }

        /// <summary>
        /// Imports a tool directly from Cam
        /// </summary>
        /// <param name="toolId">Id of the tool to be imported</param>
        /// <returns>Status code according to TDM documentation</returns>
        public int QueryToolByToolId(string toolId)
        {
            Initialize();

            // For example, if the .config was missing at first setup, every call returns 1002
            // without querying the repository.
            if (errorDuringInitialization)
            {
                Logger.WriteLine(System.Diagnostics.TraceEventType.Error, "Error initializing TDM\n");
                return ERROR_INITIALIZING_CONNECTION;
            }
            try
            {
                var tool = CamDataRepository.GetTool(toolId);
                if (tool != null)
                {
                    // The helper is rebuilt on each call from the bootstrapper's current
                    // repository before importing.
                    _importToolHelper = new ImportToolHelper(ToolManagerBootstrapper.GetCamDataRepository());
                    // ImportTool returns true or throws, so an import error reaches the catch
                    // below and yields ERROR_TOOL_NOT_FOUND, not ERROR_READING_TOOL.
                    if (_importToolHelper.ImportTool(tool, _config))
                    {
                        return 0;
                    }
                    Logger.WriteLine(System.Diagnostics.TraceEventType.Error, "Failed to Run ImportToolHelper \n " + toolId);
                    return ERROR_READING_TOOL;
                }
                Logger.WriteLine(System.Diagnostics.TraceEventType.Error, "Error tool not found\n");
                return ERROR_TOOL_NOT_FOUND;
            }
            catch (Exception e)
            {
                Logger.WriteLine(System.Diagnostics.TraceEventType.Error, "Failed to Run QueryToolByToolId \n " + e.Message);
            }
            return ERROR_TOOL_NOT_FOUND;
        }

        /// <summary>
        /// Imports tools by Cam Class
        /// </summary>
        /// <param name="requestFilter">Filters tools based on Cam Class.</param>
        public List<String> QueryToolByCamClass(RequestFilter requestFilter)
        {
            Initialize();

            var toolIds = new List<String>();
            try
            {
                // GetTools runs on a pool thread and .Result blocks until it finishes; a failure
                // arrives wrapped in an AggregateException, so the logged message is the
                // wrapper's.
                var tools = Task.Run(() => CamDataRepository.GetTools(requestFilter)).Result;
                foreach (var tool in tools)
                {
                    toolIds.Add(tool.Id);
                }
            }
            catch (Exception e)
            {
                Logger.WriteLine(System.Diagnostics.TraceEventType.Error, "Failed to Run QueryToolByCamClass \n " + e.Message);
            }
            // On failure the list still holds any ids added before the error, and it may be empty.
            return toolIds;
        }
    }
}
