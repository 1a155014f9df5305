/*
 * Declares user32 interop for posting window messages and registers one named message ID when the
 * type initializes, so processes registering the same name share that ID.
 */
using System;
using System.Runtime.InteropServices; // Interop

namespace SmartKeySettings
{
    public class APInvoke
    {
        public const int HWND_BROADCAST = 0xffff;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr PostMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern uint RegisterWindowMessage(string strWndMsg);

        public static readonly uint WM_SMART_KEY = RegisterWindowMessage("WM_SMART_KEY");
    }
}
