using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using dfraddapp;
using Microsoft.Win32;
using SmartKeySettings;
using Xunit;
using Utililty = SmartKeySettings.Utililty;

namespace SmartKey.Tests
{
    /// <summary>
    /// The settings classes that dfrcfg's tabs call, called as MainWindow calls them.
    /// </summary>
    public class SettingsTests : RegistryTest
    {
        private const string smartkey = @"Software\Evritra\SmartKey\";

        private static void Set(RegistryKey root, string path, string name, object value)
        {
            using (RegistryKey key = root.CreateSubKey(smartkey + path))
            {
                key.SetValue(name, value);
            }
        }

        private static object Get(RegistryKey root, string path, string name)
        {
            using (RegistryKey key = root.OpenSubKey(smartkey + path))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        [Fact]
        public void RowApplyIsReadBackAndExcelOptimisationStaysUnsupportedUntilSet()
        {
            RowSettings saved = new RowSettings();
            saved.DynamicMode = true;
            saved.QuickAccess = RowType.WebConference;
            saved.DefaultRow = RowType.Function;
            Assert.True(saved.SetCurrentValues());

            RowSettings loaded = new RowSettings();
            loaded.GetDefaultSettings();
            Assert.True(loaded.DynamicMode);
            Assert.False(loaded.LayFlatMode);
            Assert.Equal(RowType.WebConference, loaded.QuickAccess);
            Assert.Equal(RowType.Function, loaded.DefaultRow);
            Assert.False(loaded.XLOptModeSupported);
            Assert.Null(Get(Registry.CurrentUser, "Row", "ExcelOptimizationMode"));

            loaded.XLOptMode = true;
            loaded.SetCurrentValues();
            RowSettings reloaded = new RowSettings();
            reloaded.GetDefaultSettings();
            Assert.True(reloaded.XLOptModeSupported);
            Assert.True(reloaded.XLOptMode);
        }

        [Fact]
        public void CloudAppsAreListedAndTheAppliedDefaultIsReadBack()
        {
            Set(Registry.CurrentUser, @"Application\Cloud\Drive", "Description", "Files everywhere");
            Set(Registry.CurrentUser, @"Application\Cloud\Vault", "AppType", (int)CloudType.Onboarding);
            Set(Registry.CurrentUser, "Cloud", "ShowMessage", 1);

            CloudSettings settings = new CloudSettings();
            Assert.False(settings.Hide);
            settings.GetDefaultSettings();
            Assert.True(settings.ShowMessage);
            ObservableCollection<CloudApp> apps = CloudApp.CreateCloudApps(settings.GetCloudAppList());
            Assert.Equal(2, apps.Count);
            CloudApp drive = apps.Single(app => app.AppName.Equals("Drive", StringComparison.OrdinalIgnoreCase));
            Assert.Equal("Files everywhere", drive.Description);
            Assert.Equal(CloudType.Installed, drive.AppType);
            CloudApp vault = apps.Single(app => app.AppName.Equals("Vault", StringComparison.OrdinalIgnoreCase));
            Assert.Equal("", vault.Description);
            Assert.Equal(CloudType.Onboarding, vault.AppType);

            settings.DefaultApp = vault.AppName;
            Assert.True(settings.SetCurrentValues());
            CloudSettings reloaded = new CloudSettings();
            reloaded.GetDefaultSettings();
            Assert.Equal(vault.AppName, reloaded.DefaultApp);

            Set(Registry.LocalMachine, "Cloud", "Hide", 1);
            Assert.True(new CloudSettings().Hide);
        }

        [Fact]
        public void CameraGestureMessageShowsOnce()
        {
            Set(Registry.CurrentUser, "Camera", "ShowMessage", 1);
            CameraGesture gesture = new CameraGesture();
            gesture.GetDefaultSettings();
            Assert.True(gesture.ShowMessage);

            // InitGUI clears and saves the flag once the message is shown.
            gesture.ShowMessage = false;
            Assert.True(gesture.SetMessageValue());
            CameraGesture next = new CameraGesture();
            next.GetDefaultSettings();
            Assert.False(next.ShowMessage);
        }

        [Fact]
        public void VoiceStatesComeFromTheRegistry()
        {
            VoiceCommands fresh = new VoiceCommands();
            fresh.GetDefaultSettings();
            Assert.False(fresh.Hide);
            Assert.False(fresh.DAinstalled);
            Assert.False(fresh.LangSupported);

            Set(Registry.LocalMachine, "Voice", "AppPath", @"C:\Voice\assistant.exe");
            Set(Registry.LocalMachine, "Voice", "CurrentLangSupported", 1);
            Set(Registry.LocalMachine, "Voice", "MultipleLangSystem", 1);
            Set(Registry.LocalMachine, "Voice", "Hide", 1);
            Set(Registry.CurrentUser, "Voice", "ShowMessage", 1);
            VoiceCommands voice = new VoiceCommands();
            voice.GetDefaultSettings();
            Assert.True(voice.Hide);
            Assert.True(voice.DAinstalled);
            Assert.True(voice.CurrentLangSupported);
            Assert.False(voice.LangSupported);
            Assert.True(voice.MultipleLangSystem);
            Assert.True(voice.ShowMessage);

            voice.ShowMessage = false;
            voice.SetMessageValue();
            Assert.Equal(0, Get(Registry.CurrentUser, "Voice", "ShowMessage"));
        }

        [Fact]
        public void CameraSettingsTextsAndMessageComeFromTheRegistry()
        {
            Set(Registry.LocalMachine, "CameraSettings", "Message", "Camera ready");
            Set(Registry.LocalMachine, "CameraSettings", "Label", "Camera program");
            Set(Registry.LocalMachine, "CameraSettings", "Description", "Picks the camera mode.");
            Set(Registry.CurrentUser, "CameraSettings", "ShowMessage", 1);
            CameraSettings settings = new CameraSettings();
            settings.GetDefaultSettings();
            Assert.False(settings.Hide);
            Assert.Equal("Camera ready", settings.Message);
            Assert.Equal("Camera program", settings.Label);
            Assert.Equal("Picks the camera mode.", settings.Description);
            Assert.True(settings.ShowMessage);

            settings.ShowMessage = false;
            settings.SetMessageValue();
            Assert.Equal(0, Get(Registry.CurrentUser, "CameraSettings", "ShowMessage"));
            Set(Registry.LocalMachine, "CameraSettings", "Hide", 1);
            Assert.True(new CameraSettings().Hide);
        }

        [Fact]
        public void AccessibilityKeyMappingIsAppliedAndReadBack()
        {
            Accessibility fresh = new Accessibility();
            fresh.GetDefaultSettings();
            Assert.False(fresh.IsSupported);
            Assert.Equal(KeyMap.Home, fresh.HomeKey);
            Assert.Equal(KeyMap.End, fresh.EndKey);

            fresh.FnLockMode = true;
            fresh.TouchOnScreenMode = true;
            fresh.HomeKey = KeyMap.Insert;
            fresh.EndKey = KeyMap.CapsLock;
            Assert.True(fresh.SetCurrentValues());

            Set(Registry.LocalMachine, "Accessibility", "Supported", 1);
            Accessibility loaded = new Accessibility();
            loaded.GetDefaultSettings();
            Assert.True(loaded.IsSupported);
            Assert.False(loaded.Hide);
            Assert.True(loaded.FnLockMode);
            Assert.False(loaded.TouchAudioMode);
            Assert.True(loaded.TouchOnScreenMode);
            Assert.Equal(KeyMap.Insert, loaded.HomeKey);
            Assert.Equal(KeyMap.CapsLock, loaded.EndKey);
        }

        [Fact]
        public void RowNamesAndAddAppSwitchesRoundTrip()
        {
            foreach (RowType row in new[] { RowType.Home, RowType.Function, RowType.WebBrowser, RowType.WebConference })
            {
                Assert.Equal(row, Utililty.ConvertToRowType(Utililty.ConvertToString(row)));
                // dfraddapp's InitGUI knows the row by this switch.
                Assert.Equal("/" + Utililty.ConvertToString(row), Utililty.GetAddAppParameter(row));
            }
            Assert.Equal(RowType.None, Utililty.ConvertToRowType("Windows"));
        }

        [Fact]
        public void RegistryNumbersAreDwordsAndTheDefaultValueHasNoName()
        {
            Set(Registry.CurrentUser, "Row", "Show", "1");
            int number = 0;
            Assert.False(Utililty.ReadRegistry(RegistryRoot.HKCU, smartkey + "Row", "Show", ref number));

            Assert.True(Utililty.WriteRegistry(RegistryRoot.HKCU, smartkey + "Row", "Show", 1));
            Assert.True(Utililty.ReadRegistry(RegistryRoot.HKCU, smartkey + "Row", "Show", ref number));
            Assert.Equal(1, number);

            Assert.True(Utililty.WriteRegistry(RegistryRoot.HKCU, smartkey + "Row", null, "Home"));
            string text = null;
            Assert.True(Utililty.ReadRegistry(RegistryRoot.HKCU, smartkey + "Row", "", ref text));
            Assert.Equal("Home", text);
        }

        [Fact]
        public void AnUnregisteredAppDoesNotLaunch()
        {
            Assert.False(Utililty.LaunchApplication("Missing", Setting.Cloud));
            Set(Registry.CurrentUser, @"Application\Cloud\Broken", "AppPath", "/nonexistent/program");
            Assert.False(Utililty.LaunchApplication("Broken", Setting.Cloud));
        }

        [Fact]
        public void TheHelpFileBesideTheProgramHoldsTheLinkedTopics()
        {
            string directory = Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(Utililty.GetPath(), Utililty.helpfile)));
            Assert.Contains("/endynmode.htm", directory);
            Assert.Contains("/layflat.htm", directory);
        }
    }
}
