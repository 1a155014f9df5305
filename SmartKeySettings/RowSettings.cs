/*
 * Holds the settings shared by all rows and loads and saves them as values of a single
 * current-user registry key. These are dynamic mode, lay-flat mode, the quick-access row, the
 * default row and an Excel optimization mode. The constructor sets the fallbacks,
 * GetDefaultSettings overwrites each one whose read succeeds, and SetCurrentValues writes them
 * back.
 */
using System;
using dfraddapp;

namespace SmartKeySettings
{
    internal class RowSettings
    {
        /// <summary>
        /// Unsupported is only the starting state; a successful registry read or any XLOptMode
        /// assignment moves the mode to Off or On, and nothing returns it to Unsupported.
        /// </summary>
        private enum ExcelOptimizationMode
        {
            Off = 0,
            On = 1,
            Unsupported = 2,
        };

        #region PROPERTIES
        bool dynamicmode;
        bool layflatmode;
        RowType quickaccess;
        ExcelOptimizationMode xloptmode;
        public bool DynamicMode
        {
            get { return dynamicmode; }
            set { dynamicmode = value; }
        }
        public bool LayFlatMode
        {
            get { return layflatmode; }
            set { layflatmode = value; }
        }
        public RowType QuickAccess
        {
            get { return quickaccess; }
            set { quickaccess = value; }
        }
        /// <summary>
        /// True only for On, so Unsupported reads as false; assigning either value also makes
        /// XLOptModeSupported true.
        /// </summary>
        public bool XLOptMode
        {
            get
            {
                if (xloptmode == ExcelOptimizationMode.On)
                    return true;
                else
                    return false;
            }

            set
            {
                if (value)
                    xloptmode = ExcelOptimizationMode.On;
                else
                    xloptmode = ExcelOptimizationMode.Off;
            }
        }
        public bool XLOptModeSupported
        {
            get
            {
                if (xloptmode != ExcelOptimizationMode.Unsupported)
                    return true;
                else
                    return false;
            }
        }
        RowType defaultrow;
        public RowType DefaultRow
        {
            get { return defaultrow; }
            set { defaultrow = value; }
        }
        #endregion

        #region METHODS
        public RowSettings()
        {
            dynamicmode = false;
            layflatmode = false;
            quickaccess = RowType.Home;
            defaultrow = RowType.Home;
            xloptmode = ExcelOptimizationMode.Unsupported;
        }
        /// <summary>
        /// Fields whose read fails keep their constructor values. Any nonzero ExcelOptimizationMode
        /// value, for example 2, loads as On. Row types are stored as strings and converted through
        /// ConvertToRowType, and the default row sits under an empty value name.
        /// </summary>
        public void GetDefaultSettings()
        {
            int dynamic_val = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "DynamicMode", ref dynamic_val))
                dynamicmode = Convert.ToBoolean(dynamic_val);
            int layflat_val = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "LayFlatMode", ref layflat_val))
                layflatmode = Convert.ToBoolean(layflat_val);
            string quickaccess_val = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "QuickAccess", ref quickaccess_val))
                quickaccess = Utililty.ConvertToRowType(quickaccess_val);
            string defaultrow_val = null;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "", ref defaultrow_val))
                defaultrow = Utililty.ConvertToRowType(defaultrow_val);
            int optmode = 0;
            if (Utililty.ReadRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "ExcelOptimizationMode", ref optmode))
            {
                if (optmode == 0)
                    xloptmode = ExcelOptimizationMode.Off;
                else
                    xloptmode = ExcelOptimizationMode.On;
            }
        }
        /// <summary>
        /// Every write is attempted even after one fails, and the result is false if any of them
        /// failed. The Excel value is skipped while the mode is Unsupported, so no value is created
        /// for it. Otherwise Off writes 0 and On writes 1, taken from the enum values.
        /// </summary>
        public bool SetCurrentValues()
        {
            bool retval = true;
            int dynamic_val = Convert.ToInt32(dynamicmode);
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "DynamicMode", dynamic_val))
                retval = false;
            int layflat_val = Convert.ToInt32(layflatmode);
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "LayFlatMode", layflat_val))
                retval = false;
            string quickaccess_val = Utililty.ConvertToString(quickaccess);
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "QuickAccess", quickaccess_val))
                retval = false;
            string defaultrow_val = Utililty.ConvertToString(defaultrow);
            if (!Utililty.WriteRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "", defaultrow_val))
                retval = false;
            if (ExcelOptimizationMode.Unsupported != xloptmode)
            {
                int xlopt_val = Convert.ToInt32(xloptmode);
                if (!Utililty.WriteRegistry(RegistryRoot.HKCU, @"Software\Evritra\SmartKey\Row", "ExcelOptimizationMode", xlopt_val))
                    retval = false;
            }
            return retval;
        }
        #endregion
    }

}
