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
        private const string registrypath = @"Software\Evritra\SmartKey\Voice";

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
            string installpathvalue = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "AppPath", ref installpathvalue))
            {
                dainstallpath = installpathvalue;
            }
            string installerpathvalue = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "InstallerPath", ref installerpathvalue))
            {
                dainstallerpath = installerpathvalue;
            }
            Int32 currentlangvalue = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "CurrentLangSupported", ref currentlangvalue))
            {
                currentlangsupported = Convert.ToBoolean(currentlangvalue);
            }
            Int32 langvalue = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "LangSupported", ref langvalue))
            {
                langsupported = Convert.ToBoolean(langvalue);
            }
            Int32 multiplelangvalue = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "MultipleLangSystem", ref multiplelangvalue))
            {
                multiplelangsystem = Convert.ToBoolean(multiplelangvalue);
            }
            Int32 showvalue = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, registrypath, "ShowMessage", ref showvalue))
            {
                showmessage = Convert.ToBoolean(showvalue);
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
