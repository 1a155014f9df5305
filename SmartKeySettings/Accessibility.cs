using System;
using dfraddapp;

namespace SmartKeySettings
{
    /// <summary>
    /// Accessibility settings. Whether the device supports them and Hide are read from HKLM; the
    /// user's choices are kept in HKCU as DWORDs, the keys as their KeyMap numbers.
    /// </summary>
    class Accessibility
    {
        private const string registrypath = @"Software\Evritra\SmartKey\Accessibility";
        private const string controlpanel = "control.exe";
        private const string easeofusecenterarg = "/name Microsoft.EaseOfAccessCenter";
        private const string highcontrastarg = "/name Microsoft.EaseOfAccessCenter /page pageEasierToSee";

        private bool issupported;
        public bool IsSupported
        {
            get { return issupported; }
        }
        private bool hide;
        public bool Hide
        {
            get { return hide; }
        }
        private bool fnlockmode;
        public bool FnLockMode
        {
            get { return fnlockmode; }
            set { fnlockmode = value; }
        }
        private bool touchaudiomode;
        public bool TouchAudioMode
        {
            get { return touchaudiomode; }
            set { touchaudiomode = value; }
        }
        private bool touchonscreenmode;
        public bool TouchOnScreenMode
        {
            get { return touchonscreenmode; }
            set { touchonscreenmode = value; }
        }
        private KeyMap homekey;
        public KeyMap HomeKey
        {
            get { return homekey; }
            set { homekey = value; }
        }
        private KeyMap endkey;
        public KeyMap EndKey
        {
            get { return endkey; }
            set { endkey = value; }
        }

        /// <summary>
        /// These defaults remain for any value whose registry read fails.
        /// </summary>
        public Accessibility()
        {
            issupported = false;
            fnlockmode = false;
            touchaudiomode = false;
            touchonscreenmode = false;
            homekey = KeyMap.Home;
            endkey = KeyMap.End;
            Int32 value = 0;
            // Hidden only when the HKLM value exists and is nonzero.
            hide = Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "Hide", ref value) && Convert.ToBoolean(value);
        }

        /// <summary>
        /// Any nonzero DWORD counts as true; a key number is cast with no range check.
        /// </summary>
        public void GetDefaultSettings()
        {
            Int32 value = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKLM, registrypath, "Supported", ref value))
                issupported = Convert.ToBoolean(value);
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, registrypath, "FnLockMode", ref value))
                fnlockmode = Convert.ToBoolean(value);
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, registrypath, "TouchAudioMode", ref value))
                touchaudiomode = Convert.ToBoolean(value);
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, registrypath, "TouchOnScreenMode", ref value))
                touchonscreenmode = Convert.ToBoolean(value);
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, registrypath, "HomeKey", ref value))
                homekey = (KeyMap)value;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, registrypath, "EndKey", ref value))
                endkey = (KeyMap)value;
        }

        /// <summary>
        /// Every write is attempted, and the result is false if any of them failed.
        /// </summary>
        public bool SetCurrentValues()
        {
            bool retval = true;
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, registrypath, "FnLockMode", Convert.ToInt32(fnlockmode)))
                retval = false;
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, registrypath, "TouchAudioMode", Convert.ToInt32(touchaudiomode)))
                retval = false;
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, registrypath, "TouchOnScreenMode", Convert.ToInt32(touchonscreenmode)))
                retval = false;
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, registrypath, "HomeKey", (int)homekey))
                retval = false;
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, registrypath, "EndKey", (int)endkey))
                retval = false;
            return retval;
        }

        /// <summary>
        /// A failed start is ignored, as for the camera's launches.
        /// </summary>
        public void LaunchEaseOfUseCenter()
        {
            Utililty.LaunchProcess(controlpanel, easeofusecenterarg);
        }

        public void LaunchHighContrastSettings()
        {
            Utililty.LaunchProcess(controlpanel, highcontrastarg);
        }
    }
}
