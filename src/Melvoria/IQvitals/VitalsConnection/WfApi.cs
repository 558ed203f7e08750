/*
 * Declares P/Invoke entry points in WfApi.dll for a session virtual channel: open (plain or with
 * flags), read, write, purge, query, close and free memory. VCConnection's Citrix case opens with
 * a zero server handle and session -1, then reads, writes, purges both directions and closes
 * through these.
 */
using System;
using System.Runtime.InteropServices;

namespace Melvoria.IQvitals.VitalsConnection
{
    class WfApi
    {
        [DllImport("WfApi.dll")]
        public static extern IntPtr WFVirtualChannelOpen
      (IntPtr server, int sessionId, [MarshalAs(UnmanagedType.LPStr)] string virtualName);
        [DllImport("WfApi.dll")]
        public static extern IntPtr WFVirtualChannelOpenEx
      (int sessionId, [MarshalAs(UnmanagedType.LPStr)] string virtualName, int flags);
        [DllImport("WfApi.dll")]
        public static extern bool WFVirtualChannelClose(IntPtr channelHandle);

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a read failed; any false return
        /// makes ReadMessageFromIQPath yield null.
        /// </summary>
        [DllImport("WfApi.dll", SetLastError = true)]
        public static extern bool WFVirtualChannelRead
      (IntPtr channelHandle, uint timeout, byte[] buffer, uint bufSize, ref uint bytesRead);
        [DllImport("WfApi.dll", SetLastError = true)]
        public static extern bool WFVirtualChannelWrite
            (IntPtr channelHandle, byte[] buffer, uint length, ref uint bytesWritten);
        [DllImport("WfApi.dll")]
        public static extern bool WFVirtualChannelPurgeInput(IntPtr channelHandle);
        [DllImport("WfApi.dll")]
        public static extern bool WFVirtualChannelPurgeOutput(IntPtr channelHandle);
        [DllImport("WfApi.dll", SetLastError = true)]
        public static extern bool WFVirtualChannelQuery
            (IntPtr channelHandle, int wfVirtualClass, out IntPtr buffer, out int bytesRead);
        [DllImport("WfApi.dll")]
        public static extern void WFFreeMemory(IntPtr memory);
    }
}
