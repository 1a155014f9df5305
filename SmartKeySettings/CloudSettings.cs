/*
 * Holds the cloud-app settings from HKCU: the default app name, a ShowMessage flag, and the list
 * of candidate apps taken from subkey names. GetDefaultSettings loads all three; SetCurrentValues
 * and SetMessageValue write the name and flag back; LaunchDefaultApp hands the stored name to the
 * shared launcher. Hide is read once from HKLM in the constructor.
 */
using System;
using dfraddapp;
using System.Collections.Generic;
using System.Windows;

namespace SmartKeySettings
{
    class CloudSettings
    {

        private string defaultapp;
        public string DefaultApp
        {
            get { return defaultapp; }
            set { defaultapp = value; }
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
        /// <summary>
        /// Starts empty, so GetCloudAppList gives an empty list, not null, before loading or after
        /// a failed subkey read.
        /// </summary>
        List<string> applist = new List<string>();
        public CloudSettings()
        {
            showmessage = false;
            hide = IsHide();
        }

        public void GetDefaultSettings()
        {
            string defaultappvalue = "";
            // A null value name reads the key's default (unnamed) value.
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Application\Cloud", null, ref defaultappvalue))
            {
                defaultapp = defaultappvalue;
            }

            Int32 showvalue = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Cloud", "ShowMessage", ref showvalue))
            {
                showmessage = Convert.ToBoolean(showvalue);
            }

            List<string> appsubkeys = new List<string>();
            if (Utililty.GetSubKeyList(RegistryRoot.HKCU, Setting.Cloud, @"Software\Evritra\SmartKey\Application\Cloud", ref appsubkeys))
            {
                // The list is replaced whole, and only on success; a failed read keeps the
                // previous list.
                applist = appsubkeys;
            }
        }

        public bool SetCurrentValues()
        {
            bool retstatus = true;
            // Writes to the same unnamed default value that GetDefaultSettings reads.
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, "Software\\Evritra\\SmartKey\\Application\\Cloud",null, defaultapp))
            {
                retstatus = false;
            }
            return retstatus;
        }
        public bool SetMessageValue()
        {
            bool retstatus = true;

            Int32 value = Convert.ToInt32(showmessage);
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, "Software\\Evritra\\SmartKey\\Cloud", "ShowMessage", value))
            {
                retstatus = false;
            }
            return retstatus;
        }

        public List<string> GetCloudAppList()
        {
            // Returns the stored list itself, so changes made by the caller show up here.
            return this.applist;
        }

        public bool LaunchDefaultApp()
        {
            bool retstatus = false;
            if (Utililty.LaunchApplication(defaultapp, Setting.Cloud))
            {
                retstatus = true;
            }
            return retstatus;
        }

        private bool IsHide()
        {
            bool isHide = false;
            Int32 value = 0;
            isHide = Utililty.ReadRegistry(RegistryRoot.HKLM, "Software\\Evritra\\SmartKey\\Cloud", "Hide", ref value);
            isHide = isHide && Convert.ToBoolean(value);
            return isHide;
        }
    }
}
