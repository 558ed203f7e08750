/*
 * Declares P/Invoke entry points in the Windows Wtsapi32.dll for server-side virtual channels.
 * VCConnection's RDP case opens with WTSVirtualChannelOpenEx on the current session and then
 * reads, writes, purges and closes the returned handle through these.
 */
using System;
using System.Runtime.InteropServices;

namespace Melvoria.IQvitals.VitalsConnection
{
    class WtsApi32
    {
        [DllImport("Wtsapi32.dll")]
        public static extern IntPtr WTSVirtualChannelOpen
      (IntPtr server, int sessionId, [MarshalAs(UnmanagedType.LPStr)] string virtualName);

        /// <summary>
        /// Flags 0 opens a static channel, whose name may be at most 7 characters; a failed open
        /// returns IntPtr.Zero.
        /// </summary>
        [DllImport("Wtsapi32.dll")]
        public static extern IntPtr WTSVirtualChannelOpenEx
      (int sessionId, [MarshalAs(UnmanagedType.LPStr)] string virtualName, int flags);

        [DllImport("Wtsapi32.dll")]
        public static extern bool WTSVirtualChannelClose(IntPtr channelHandle);

        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSVirtualChannelRead
      (IntPtr channelHandle, uint timeout, byte[] buffer, uint length, ref uint bytesRead);

        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSVirtualChannelWrite
            (IntPtr channelHandle, byte[] buffer, uint length, ref uint bytesWritten);

        [DllImport("Wtsapi32.dll")]
        public static extern bool WTSVirtualChannelPurgeInput(IntPtr channelHandle);

        [DllImport("Wtsapi32.dll")]
        public static extern bool WTSVirtualChannelPurgeOutput(IntPtr channelHandle);

        /// <summary>
        /// Query allocates its result buffer natively, and that buffer is released with
        /// WTSFreeMemory.
        /// </summary>
        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSVirtualChannelQuery
            (IntPtr channelHandle, int wtsVirtualClass, out IntPtr buffer, out int bytesRead);

        [DllImport("Wtsapi32.dll")]
        public static extern void WTSFreeMemory(IntPtr memory);
    }
}
