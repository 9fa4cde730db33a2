/*
 * Runs the plug-in against the folder repository in a fresh temp current directory. tdm/tools.xml
 * lists T1 and T3 in class Drill and T2 in Mill, but only A1 and A2 get zip packages, so T3 has no
 * package to import. The assertions expect an imported package to appear under eureka/<tool id>.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using TDM.Cam.DataService.Contracts;
using Xunit;

namespace ToolManager.Plugin.Tests
{
    public class ToolManagerBootstrapperTests : IDisposable
    {
        private readonly ToolManagerBootstrapper _bootstrapper = new ToolManagerBootstrapper();

        public ToolManagerBootstrapperTests()
        {
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
            Directory.CreateDirectory("tdm");
            File.WriteAllText("tdm/tools.xml", "<ArrayOfTool>"
                + "<Tool><Id>T1</Id><AssetId>A1</AssetId><CamClass>Drill</CamClass></Tool>"
                + "<Tool><Id>T2</Id><AssetId>A2</AssetId><CamClass>Mill</CamClass></Tool>"
                + "<Tool><Id>T3</Id><AssetId>A3</AssetId><CamClass>Drill</CamClass></Tool></ArrayOfTool>");
            // A3.zip is not written, which is what makes importing T3 fail in
            // DispatchExportsPickedTools.
            foreach (var assetId in new[] { "A1", "A2" })
            {
                using (var zip = new ZipFile())
                {
                    zip.AddEntry("holder/" + assetId + ".stp", assetId);
                    zip.Save("tdm/" + assetId + ".zip");
                }
            }
        }

        public void Dispose()
        {
            _bootstrapper.UnLoad();
        }

        [Fact]
        public void QueryToolByToolIdImportsKnownTool()
        {
            // Zero means the tool was found and its package copied; T9 is not in tools.xml and
            // gives ERROR_TOOL_NOT_FOUND.
            Assert.Equal(0, _bootstrapper.QueryToolByToolId("T2"));
            Assert.Equal("A2", File.ReadAllText("eureka/T2/holder/A2.stp"));
            Assert.Equal(ToolManagerBootstrapper.ERROR_TOOL_NOT_FOUND, _bootstrapper.QueryToolByToolId("T9"));
        }

        [Fact]
        public void QueryToolByToolIdKeepsFailedInitialization()
        {
            // Without the tdm folder Initialize fails, and the later query must report that
            // failure as ERROR_INITIALIZING_CONNECTION.
            Directory.Delete("tdm", true);
            _bootstrapper.Initialize();
            Assert.Equal(ToolManagerBootstrapper.ERROR_INITIALIZING_CONNECTION, _bootstrapper.QueryToolByToolId("T2"));
        }

        [Fact]
        public void QueryToolByCamClassListsThatClass()
        {
            // Only Drill tools are listed, in file order: T1 and T3, not T2.
            Assert.Equal(new[] { "T1", "T3" }, _bootstrapper.QueryToolByCamClass(new RequestFilter { CamClass = "Drill" }));
        }

        [Fact]
        public void DispatchExportsPickedTools()
        {
            string[] results = null;
            // WinForms timers tick on the UI thread while Dispatch runs its form, so they act as
            // the user; each handler stops its timer first so it acts once.
            var exportTimer = new Timer { Interval = 200 };
            exportTimer.Tick += (sender, e) =>
            {
                exportTimer.Stop();
                foreach (var export in Application.OpenForms.OfType<ExportTool>().ToList())
                {
                    export.Controls.OfType<Button>().Single().PerformClick();
                    results = export.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray();
                    export.Close();
                }
            };
            var pickTimer = new Timer { Interval = 200 };
            pickTimer.Tick += (sender, e) =>
            {
                pickTimer.Stop();
                var form = _bootstrapper.ToolManagerForm;
                var toolList = form.Controls.OfType<ListBox>().Single();
                // Indexes 0 and 2 are T1 and T3 in the list's file order.
                toolList.SetSelected(0, true);
                toolList.SetSelected(2, true);
                // exportTimer starts before the Import click so it can still tick if that click
                // does not return until the export dialog closes.
                exportTimer.Start();
                form.Controls.OfType<Button>().Single().PerformClick();
                form.Hide();
            };
            pickTimer.Start();
            _bootstrapper.Dispatch();
            // T1 exports from A1.zip; T3 fails because A3.zip does not exist.
            Assert.Equal(new[] { "T1: exported", "T3: failed" }, results);
        }

        [Fact]
        public void InitializeTakesCultureName()
        {
            _bootstrapper.SetCultureName("de-DE");
            _bootstrapper.Initialize();
            Assert.Equal("de-DE", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
        }
    }
}
