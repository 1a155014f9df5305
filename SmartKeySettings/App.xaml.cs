/*
 * Keeps one instance running through a named mutex and shuts down early when the .NET version
 * check fails. A second instance broadcasts the registered WM_SMART_KEY message to all top-level
 * windows and shuts down, and only the instance that created the mutex releases it on exit.
 */
using System;
using System.Windows;

namespace SmartKeySettings
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        static string mutexname = "DAE5E1B6-F060-4EDD-A20D-4544FAE49168";
        private System.Threading.Mutex applicationProtect;
        private bool ismutexnewinstance;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            if (!Utililty.IsDotNetVersionInstalled())
            {
                App.Current.Shutdown();
            }
            bool mutexcreatednew;
            applicationProtect = new System.Threading.Mutex(true, mutexname, out mutexcreatednew);
            if (!mutexcreatednew)
            {
                APInvoke.PostMessage((IntPtr)APInvoke.HWND_BROADCAST, APInvoke.WM_SMART_KEY, new IntPtr(0xCDCD), new IntPtr(0xEFEF)); // Notify the running instance.
                App.Current.Shutdown();
            }
            // Recorded so OnExit releases the mutex only when this process owns it, since
            // ReleaseMutex on an unowned mutex throws.
            ismutexnewinstance = mutexcreatednew;
        }
        protected override void OnExit(ExitEventArgs e)
        {
            if (applicationProtect != null)
            {
                if (ismutexnewinstance)
                {
                    applicationProtect.ReleaseMutex();
                }
            }
        }
    }
}
