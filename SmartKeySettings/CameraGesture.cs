/*
 * Holds the camera-gesture settings: paths of an external eyeSight program and its tutorial, read
 * from HKLM, and a per-user ShowMessage flag in HKCU. GetDefaultSettings has to run before the
 * launch methods, because they start whatever paths it loaded. Hide is read once from HKLM in the
 * constructor. SetMessageValue writes the flag back as 0 or 1.
 */
using System;
using dfraddapp;
using System.Diagnostics;

namespace SmartKeySettings
{
    class CameraGesture
    {
        private const string tutorialarg = @"/tutorial";

        private string esinstallpath;
        public string ESInstallPath
        {
            get { return esinstallpath; }
        }
        private string estutorialpath;
        public string ESTutorialPath
        {
            get { return estutorialpath; }
        }
        private bool showmessage;
        public bool ShowMessage
        {
            get { return showmessage; }
            set { showmessage = value; }
        }
        private bool hide;
        public bool Hide
        {
            get { return hide; }
        }

        public CameraGesture()
        {
            showmessage = false;
            hide = IsHide();
        }

        public void GetDefaultSettings()
        {
            string registrypath = null;
            // On 64-bit Windows the keys of 32-bit programs live under Wow6432Node, so the path is
            // picked by OS bitness.
            if (Utililty.Is64BitOS())
            {
                registrypath = @"Software\Wow6432Node\eyeSight\eyeSightPC";
            }
            else
            {
                registrypath = @"Software\eyeSight\eyeSightPC";
            }
            string installpathvalue = null;
            // Each read sets its field only on success, so a missing value leaves the field as it
            // was: null for both paths, false for ShowMessage.
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "CommandPath", ref installpathvalue))
            {
                esinstallpath = installpathvalue;
            }
            string tutorialpathvalue = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "SettingPanelPath", ref tutorialpathvalue))
            {
                estutorialpath = tutorialpathvalue;
            }

            Int32 showvalue = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Camera", "ShowMessage", ref showvalue))
            {
                // Any nonzero DWORD counts as true, so a stored 2 gives true.
                showmessage = Convert.ToBoolean(showvalue);
            }
        }
        public void LaunchEyeSight()
        {
            // Any launch failure is caught and dropped, including a null path left by a failed
            // registry read, so the caller gets no signal.
            try
            {
                Process startprocess = new Process();
                startprocess.StartInfo.FileName = esinstallpath;
                startprocess.Start();
            }
            catch (Exception)
            {
            }
        }
        public void LaunchEyeSightTutorial()
        {
            try
            {
                Process startprocess = new Process();
                startprocess.StartInfo.FileName = estutorialpath;
                startprocess.StartInfo.Arguments = tutorialarg;
                startprocess.Start();
            }
            catch (Exception)
            {
            }
        }
        public bool SetCurrentValues()
        {
            // Nothing is stored for this setting; it reports success unconditionally.
            return true;
        }
        public bool SetMessageValue()
        {
            bool retstatus = true;

            Int32 value = Convert.ToInt32(showmessage);
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, "Software\\Evritra\\SmartKey\\Camera", "ShowMessage", value))
            {
                retstatus = false;
            }
            return retstatus;
        }

        private bool IsHide()
        {
            bool isHide = false;
            Int32 value = 0;
            // Hide is true only when the HKLM value exists and is nonzero; a missing value leaves
            // the feature shown.
            isHide = Utililty.ReadRegistry(RegistryRoot.HKLM, @"Software\Evritra\SmartKey\Camera", "Hide", ref value);
            isHide = isHide && Convert.ToBoolean(value);
            return isHide;
        }
    }
}
