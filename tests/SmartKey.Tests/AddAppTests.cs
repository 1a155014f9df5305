using System.Collections.Generic;
using System.Linq;
using dfraddapp;
using Xunit;

namespace SmartKey.Tests
{
    /// <summary>
    /// The registry rules that the add-app dialog's list and Apply rest on, called as MainWindow
    /// and ModeApp call them.
    /// </summary>
    public class AddAppTests : RegistryTest
    {
        private static readonly RowType[] rows = { RowType.Home, RowType.Function, RowType.WebBrowser, RowType.WebConference };

        [Fact]
        public void EachRowsApplicationKeyNamesThatRow()
        {
            foreach (RowType row in rows)
            {
                string path = Utililty.GetAppRegistryPath(row);
                Assert.StartsWith(RegPath.rowapplistpath + "\\", path);
                string subkey = path.Substring(RegPath.rowapplistpath.Length + 1);
                Assert.Equal(row, Utililty.GetRowType(subkey));
                // Registry key names ignore case, and some registries hand them back lower-cased.
                Assert.Equal(row, Utililty.GetRowType(subkey.ToLowerInvariant()));
            }
            Assert.Equal(RowType.None, Utililty.GetRowType("Windows"));
        }

        [Fact]
        public void AnAppWrittenByApplyIsListedWithItsValues()
        {
            string row = Utililty.GetAppRegistryPath(RowType.WebBrowser);
            List<string> apps = new List<string>();
            Assert.False(Utililty.GetSubKeyList(RegistryRoot.HKCU, Setting.Row, row, ref apps));
            // Without create, a missing app key is not made.
            Assert.False(Utililty.WriteRegistry(RegistryRoot.HKCU, row + "\\Browser", RegPath.apppathname, @"C:\Browser\browser.exe", false));

            Assert.True(Utililty.WriteRegistry(RegistryRoot.HKCU, row + "\\Browser", RegPath.apppathname, @"C:\Browser\browser.exe", true));
            Assert.True(Utililty.WriteRegistry(RegistryRoot.HKCU, row + "\\Browser", RegPath.appwndtitle, "Start page", true));

            Assert.True(Utililty.GetSubKeyList(RegistryRoot.HKCU, Setting.Row, row, ref apps));
            string app = Assert.Single(apps);
            Assert.Equal("browser", app.ToLowerInvariant());
            string value = null;
            Assert.True(Utililty.ReadRegistry(RegistryRoot.HKCU, row + "\\" + app, RegPath.apppathname, ref value));
            Assert.Equal(@"C:\Browser\browser.exe", value);
            Assert.True(Utililty.ReadRegistry(RegistryRoot.HKCU, row + "\\" + app, RegPath.appwndtitle, ref value));
            Assert.Equal("Start page", value);
        }

        [Fact]
        public void DeletingAppPathKeepsTheWindowTitle()
        {
            string app = Utililty.GetAppRegistryPath(RowType.Home) + "\\Editor";
            Utililty.WriteRegistry(RegistryRoot.HKCU, app, RegPath.apppathname, @"C:\Editor\editor.exe", true);
            Utililty.WriteRegistry(RegistryRoot.HKCU, app, RegPath.appwndtitle, "Untitled", true);

            Assert.True(Utililty.DeleteRegistry(RegistryRoot.HKCU, app, RegPath.apppathname));
            string value = null;
            Assert.False(Utililty.ReadRegistry(RegistryRoot.HKCU, app, RegPath.apppathname, ref value));
            Assert.True(Utililty.ReadRegistry(RegistryRoot.HKCU, app, RegPath.appwndtitle, ref value));
            Assert.Equal("Untitled", value);
            // A value already gone is not deleted twice.
            Assert.False(Utililty.DeleteRegistry(RegistryRoot.HKCU, app, RegPath.apppathname));
        }

        [Fact]
        public void PathsNameTheSameFileWhateverTheirCase()
        {
            Assert.True(Utililty.PathCompare(@"C:\Program Files\Editor\editor.exe", @"c:\program files\EDITOR\Editor.EXE"));
            Assert.False(Utililty.PathCompare(@"C:\Program Files\Editor\editor.exe", @"C:\Program Files\Editor\viewer.exe"));
        }
    }
}
