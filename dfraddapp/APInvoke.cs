using System;
using System.Runtime.InteropServices; // Interop

namespace dfraddapp
{
    public class APInvoke
    {
        public const int HWND_BROADCAST = 0xffff;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr PostMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern uint RegisterWindowMessage(string strWndMsg);

        /// <summary>
        /// Registering by name gives every process the same message ID, so a second copy can wake
        /// the running one.
        /// </summary>
        public static readonly uint WM_SMART_KEY_ADDAPP = RegisterWindowMessage("WM_SMART_KEY_ADDAPP");
    }
}
