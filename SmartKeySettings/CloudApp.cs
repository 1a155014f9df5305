using System;
using dfraddapp;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SmartKeySettings
{
    /// <summary>
    /// One app of the cloud tab, read from its subkey of Application\Cloud: the subkey's name, its
    /// Description value and its AppType DWORD.
    /// </summary>
    class CloudApp
    {
        private const string cloudapplistpath = @"Software\Evritra\SmartKey\Application\Cloud";

        private string appname;
        public string AppName
        {
            get { return appname; }
        }
        private string description;
        public string Description
        {
            get { return description; }
        }
        private CloudType apptype;
        public CloudType AppType
        {
            get { return apptype; }
        }

        /// <summary>
        /// A missing Description stays empty and a missing AppType leaves the app Installed.
        /// </summary>
        public CloudApp(string name)
        {
            appname = name;
            description = "";
            apptype = CloudType.Installed;

            string keyname = cloudapplistpath + "\\" + name;
            string value = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, keyname, "Description", ref value))
            {
                description = value;
            }
            int type = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, keyname, "AppType", ref type))
            {
                apptype = (CloudType)type;
            }
        }

        /// <summary>
        /// One app per name, in the list's order.
        /// </summary>
        public static ObservableCollection<CloudApp> CreateCloudApps(List<string> appnames)
        {
            ObservableCollection<CloudApp> cloudapps = new ObservableCollection<CloudApp>();
            foreach (string name in appnames)
            {
                cloudapps.Add(new CloudApp(name));
            }
            return cloudapps;
        }
    }
}
