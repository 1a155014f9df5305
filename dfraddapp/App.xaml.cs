using System;
using System.Windows;

namespace dfraddapp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static string mutexname = "6F0B3C2E-8A51-4D7B-9E14-2C7D5A93B0F4";
        private System.Threading.Mutex applicationProtect;
        private bool ismutexnewinstance;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            bool mutexcreatednew;
            // Named mutex, owned on creation. A false mutexcreatednew means another copy already
            // holds the name.
            applicationProtect = new System.Threading.Mutex(true, mutexname, out mutexcreatednew);
            if (!mutexcreatednew)
            {
                // Broadcast to all top-level windows, because this copy has no handle for the
                // running one; its WndProc brings it forward.
                APInvoke.PostMessage((IntPtr)APInvoke.HWND_BROADCAST, APInvoke.WM_SMART_KEY_ADDAPP, IntPtr.Zero, IntPtr.Zero);
                App.Current.Shutdown();
            }
            ismutexnewinstance = mutexcreatednew;
        }
        protected override void OnExit(ExitEventArgs e)
        {
            // Only the copy that created the mutex owns it and may release it.
            if (applicationProtect != null && ismutexnewinstance)
            {
                applicationProtect.ReleaseMutex();
            }
        }
    }
}
