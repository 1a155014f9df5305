using System;
using dfraddapp;

namespace SmartKeySettings
{
    /// <summary>
    /// Camera settings. The camera program's path and the tab's texts are read from HKLM,
    /// ShowMessage is kept per user in HKCU, and Hide is read once at construction.
    /// </summary>
    class CameraSettings
    {
        private const string registrypath = @"Software\Evritra\SmartKey\CameraSettings";

        private string apppath;
        private string message;
        public string Message
        {
            get { return message; }
        }
        private string label;
        /// <summary>
        /// The text of the link that starts the camera program.
        /// </summary>
        public string Label
        {
            get { return label; }
        }
        private string description;
        public string Description
        {
            get { return description; }
        }
        private WindowsVer winver;
        public WindowsVer Winver
        {
            get { return winver; }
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

        public CameraSettings()
        {
            showmessage = false;
            hide = IsHide();
            winver = GetWindowsVersion(Environment.OSVersion.Version);
        }

        /// <summary>
        /// Windows 7 is 6.1 and Windows 8 is 6.2; anything later counts as 8.1.
        /// </summary>
        private static WindowsVer GetWindowsVersion(Version version)
        {
            if (version < new Version(6, 2))
            {
                return WindowsVer.Win7;
            }
            if (version < new Version(6, 3))
            {
                return WindowsVer.Win8;
            }
            return WindowsVer.Win8_1;
        }

        /// <summary>
        /// Each field is set only when its read succeeds.
        /// </summary>
        public void GetDefaultSettings()
        {
            string apppathvalue = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "AppPath", ref apppathvalue))
            {
                apppath = apppathvalue;
            }
            string messagevalue = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "Message", ref messagevalue))
            {
                message = messagevalue;
            }
            string labelvalue = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "Label", ref labelvalue))
            {
                label = labelvalue;
            }
            string descriptionvalue = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "Description", ref descriptionvalue))
            {
                description = descriptionvalue;
            }
            Int32 showvalue = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, registrypath, "ShowMessage", ref showvalue))
            {
                showmessage = Convert.ToBoolean(showvalue);
            }
        }

        /// <summary>
        /// A failed start, a missing path included, is ignored.
        /// </summary>
        public void LaunchApp()
        {
            Utililty.LaunchProcess(apppath, null);
        }

        public bool SetMessageValue()
        {
            // Stored as DWORD 1 or 0.
            return Utililty.WriteRegistry(RegistryRoot.HKCU, registrypath, "ShowMessage", Convert.ToInt32(showmessage));
        }

        private bool IsHide()
        {
            // Hidden only when the HKLM value exists and is nonzero.
            Int32 value = 0;
            return Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "Hide", ref value) && Convert.ToBoolean(value);
        }
    }
}
