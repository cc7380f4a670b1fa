/*
 * Lets the current thread's WPF dispatcher run its pending work synchronously, and waits for a set
 * time while doing so.
 */
using System;
using System.Windows.Threading;
using System.Security.Permissions;

namespace Common.util
{
    public static class DispatcherHelper
    {
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // ExitFrames is queued at Background priority, so higher-priority queued work runs
            // before it ends the frame that PushFrame entered.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
            new DispatcherOperationCallback(ExitFrames), frame);
            try { Dispatcher.PushFrame(frame); }
            catch (InvalidOperationException) { }
        }

        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;

            return null;
        }

        public static void Delay(int milliSecond)
        {
            int start = Environment.TickCount;
            // Pumps the dispatcher until milliSecond of TickCount has passed; a value of 0 or less
            // returns at once.
            while (Math.Abs(Environment.TickCount - start) < milliSecond)
            {
                DoEvents();
            }
        }
    }

}
