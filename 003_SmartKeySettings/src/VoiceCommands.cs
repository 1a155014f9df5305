using System;
using dfraddapp;

namespace SmartKeySettings
{
    /// <summary>
    /// Voice settings. The assistant's paths and language support are read from HKLM, ShowMessage
    /// is kept per user in HKCU, and Hide is read once at construction.
    /// </summary>
    class VoiceCommands
    {
        private const string machinepath = @"Software\Evritra\SmartKey\Voice";

        private string dainstallpath;
        private string dainstallerpath;
        /// <summary>
        /// True where the voice assistant is installed, that is its path is registered.
        /// </summary>
        public bool DAinstalled
        {
            get { return !string.IsNullOrEmpty(dainstallpath); }
        }
        private bool currentlangsupported;
        /// <summary>
        /// The installed assistant understands the current language.
        /// </summary>
        public bool CurrentLangSupported
        {
            get { return currentlangsupported; }
        }
        private bool langsupported;
        /// <summary>
        /// The assistant can be installed for the system's language.
        /// </summary>
        public bool LangSupported
        {
            get { return langsupported; }
        }
        private bool multiplelangsystem;
        public bool MultipleLangSystem
        {
            get { return multiplelangsystem; }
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

        public VoiceCommands()
        {
            showmessage = false;
            hide = IsHide();
        }

        /// <summary>
        /// Each field is set only when its read succeeds; any nonzero DWORD counts as true.
        /// </summary>
        public void GetDefaultSettings()
        {
            string value = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, machinepath, "AppPath", ref value))
            {
                dainstallpath = value;
            }
            string value1 = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, machinepath, "InstallerPath", ref value1))
            {
                dainstallerpath = value1;
            }
            Int32 value2 = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, machinepath, "CurrentLangSupported", ref value2))
            {
                currentlangsupported = Convert.ToBoolean(value2);
            }
            Int32 value3 = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, machinepath, "LangSupported", ref value3))
            {
                langsupported = Convert.ToBoolean(value3);
            }
            Int32 value4 = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, machinepath, "MultipleLangSystem", ref value4))
            {
                multiplelangsystem = Convert.ToBoolean(value4);
            }
            Int32 value5 = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, machinepath, "ShowMessage", ref value5))
            {
                showmessage = Convert.ToBoolean(value5);
            }
        }

        /// <summary>
        /// As for the camera, a failed start, a missing path included, is ignored.
        /// </summary>
        public void LaunchDragon()
        {
            Utililty.LaunchProcess(dainstallpath, null);
        }

        public void LaunchDragonInstaller()
        {
            Utililty.LaunchProcess(dainstallerpath, null);
        }

        public bool SetMessageValue()
        {
            // Stored as DWORD 1 or 0.
            return Utililty.WriteRegistry(RegistryRoot.HKCU, machinepath, "ShowMessage", Convert.ToInt32(showmessage));
        }

        private bool IsHide()
        {
            // Hidden only when the HKLM value exists and is nonzero.
            Int32 value = 0;
            return Utililty.ReadRegistry(RegistryRoot.HKLM, machinepath, "Hide", ref value) && Convert.ToBoolean(value);
        }
    }
}
