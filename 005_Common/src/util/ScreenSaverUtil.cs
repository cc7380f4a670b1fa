/*
 * Sends one simulated key-down event through user32 keybd_event, with no matching key-up; flags 0
 * request the down event.
 */
using System;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Common.util
{

    public class ScreenSaverUtil
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]

        public static extern void keybd_event(byte bVk, byte bScan, Int32 dwFlags, Int32 dwExtraInfo);

        public static void WakeUp()
        {
            keybd_event(124, 0, 0, 0);
        }
        
    }
}
