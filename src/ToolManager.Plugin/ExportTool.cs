/*
 * Shows the ids of the given tools in a list with an Export button. A click clears the list and
 * exports every tool through importToolHelper.ImportTool with the config, then lists each id with
 * its outcome.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using TDM.External.Logger;
using TDM.Mapping.Tool.DataContracts.Models;

namespace ToolManager.Plugin
{
    /// <summary>
    /// Dialog that exports the tools picked in TDM into the CAM
    /// </summary>
    public class ExportTool : Form
    {
        /// <summary>
        /// Creates the dialog listing the tools
        /// </summary>
        public ExportTool(IEnumerable<Tool> tools, ImportToolHelper importToolHelper, Configuration config)
        {
            var toolList = new ListBox { Dock = DockStyle.Fill };
            toolList.Items.AddRange(tools.Select(tool => tool.Id).ToArray());
            var exportButton = new Button { Text = "Export", Dock = DockStyle.Bottom };
            // An exception from ImportTool is logged and counted like a false result, so one bad
            // tool neither stops the loop nor drops its line. For example, tools T1 and T3, where
            // T3 throws, end as "T1: exported" and "T3: failed".
            exportButton.Click += (sender, e) =>
            {
                toolList.Items.Clear();
                foreach (var tool in tools)
                {
                    var exported = false;
                    try
                    {
                        exported = importToolHelper.ImportTool(tool, config);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLine(TraceEventType.Error, "Failed to export tool " + tool.Id + "\n " + ex.Message);
                    }
                    toolList.Items.Add(tool.Id + (exported ? ": exported" : ": failed"));
                }
            };
            Controls.Add(toolList);
            Controls.Add(exportButton);
        }
    }
}
