/*
 * Declares P/Invoke entry points in vdp_rdpvcbridge.dll for opening, reading, writing, purging,
 * querying and closing a session virtual channel, plus two session-type checks. The signatures
 * match WtsApi32 and WfApi, so VCConnection's VDI case makes the same calls as the other channel
 * types. Read and write report their byte counts through a ref argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Melvoria.IQvitals.VitalsConnection
{
    class RdpVCBridge
    {
        [DllImport("vdp_rdpvcbridge.dll")]
        public static extern IntPtr VDP_VirtualChannelOpen
      (IntPtr server, int sessionId, [MarshalAs(UnmanagedType.LPStr)] string virtualName);

        [DllImport("vdp_rdpvcbridge.dll")]
        public static extern bool VDP_VirtualChannelClose(IntPtr channelHandle);

        /// <summary>
        /// The timeout is in milliseconds; VCConnection passes 20 with a 1600-byte buffer, and
        /// bytesRead receives the count actually filled.
        /// </summary>
        [DllImport("vdp_rdpvcbridge.dll", SetLastError = true)]
        public static extern bool VDP_VirtualChannelRead
      (IntPtr channelHandle, uint timeout, byte[] buffer, uint bufSize, ref uint bytesRead);

        [DllImport("vdp_rdpvcbridge.dll", SetLastError = true)]
        public static extern bool VDP_VirtualChannelWrite
            (IntPtr channelHandle, byte[] buffer, uint length, ref uint bytesWritten);

        [DllImport("vdp_rdpvcbridge.dll")]
        public static extern bool VDP_VirtualChannelPurgeInput(IntPtr channelHandle);

        [DllImport("vdp_rdpvcbridge.dll")]
        public static extern bool VDP_VirtualChannelPurgeOutput(IntPtr channelHandle);

        [DllImport("vdp_rdpvcbridge.dll", SetLastError = true)]
        public static extern bool VDP_VirtualChannelQuery
            (IntPtr channelHandle, int wfVirtualClass, out IntPtr buffer, out int bytesRead);

        [DllImport("vdp_rdpvcbridge.dll")]
        public static extern void VDP_FreeMemory(IntPtr memory);

        [DllImport("vdp_rdpvcbridge.dll")]
        public static extern bool VDP_IsViewSession(System.Int32 sessionId);

        [DllImport("vdp_rdpvcbridge.dll")]
        public static extern bool VDP_IsRDPSession(System.Int32 sessionId);
    }
}
