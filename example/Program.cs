// Stand-in for Eureka, the CAM host: loads the plug-in and calls it as the CAM does.
// No argument opens TDM's tool browser, "tool ID" imports a tool, "class NAME" lists a CAM class's tool ids.
using System;
using System.Globalization;
using TDM.Cam.DataService.Contracts;
using ToolManager.Plugin;

namespace EurekaHost
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms, shown by Dispatch, needs a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            var bootstrapper = new ToolManagerBootstrapper();
            bootstrapper.SetCultureName(CultureInfo.CurrentUICulture.Name);
            if (args.Length == 0)
            {
                bootstrapper.Dispatch();
            }
            else if (args[0] == "tool")
            {
                // Prints the result code: 0 when imported, else an error constant.
                Console.WriteLine(bootstrapper.QueryToolByToolId(args[1]));
            }
            else if (args[0] == "class")
            {
                foreach (var toolId in bootstrapper.QueryToolByCamClass(new RequestFilter { CamClass = args[1] }))
                {
                    Console.WriteLine(toolId);
                }
            }
            // Reached after every branch, also for an unmatched first argument.
            bootstrapper.UnLoad();
        }
    }
}
