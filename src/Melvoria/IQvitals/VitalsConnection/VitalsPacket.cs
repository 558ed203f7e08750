/*
 * Frames monitor messages into 65-byte USB HID reports and back. Byte 0 is the report id; bytes
 * 1-64 hold one frame: 'M' 'D' 'G', the message length, the message, then an 8-bit checksum, the
 * sum of every frame byte before it. The frame matches the BLE link's MDG frames, so a report that
 * is no monitor message, or whose bytes were changed on the way, fails the header, length or
 * checksum test.
 */
namespace Melvoria.IQvitals.VitalsConnection
{
    internal static class VitalsPacket
    {
        private const int HeaderLength = 4;
        private const int FrameLength = 64;

        /// <summary> The longest message that fits: 64 bytes less the header and checksum. </summary>
        public const int MaxMessageLength = FrameLength - HeaderLength - 1;

        private static byte Checksum(byte[] buffer, int start, int count)
        {
            byte sum = 0;
            for (int i = start; i < start + count; i++)
                sum += buffer[i];
            return sum;
        }

        /// <summary>
        /// Fills bytes 1-64 of the report with the framed message and leaves the report id alone.
        /// Returns false, writing nothing, when the message does not fit.
        /// </summary>
        public static bool MessageToPacket(byte[] msg, byte[] packet)
        {
            if (msg.Length > MaxMessageLength || packet.Length < FrameLength + 1)
                return false;
            packet[1] = (byte)'M';
            packet[2] = (byte)'D';
            packet[3] = (byte)'G';
            packet[4] = (byte)msg.Length;
            msg.CopyTo(packet, 1 + HeaderLength);
            packet[1 + HeaderLength + msg.Length] = Checksum(packet, 1, HeaderLength + msg.Length);
            return true;
        }

        /// <summary>
        /// Takes a report as HidStream.Read returns it, report id first, and gives back the framed
        /// message, or null when the report holds no valid frame.
        /// </summary>
        public static byte[] PacketToMessage(byte[] report)
        {
            if (report.Length < 1 + HeaderLength + 1 || report[1] != 'M' || report[2] != 'D' || report[3] != 'G')
                return null;
            int length = report[4];
            if (length > MaxMessageLength || 1 + HeaderLength + length >= report.Length)
                return null;
            if (report[1 + HeaderLength + length] != Checksum(report, 1, HeaderLength + length))
                return null;
            byte[] msg = new byte[length];
            System.Array.Copy(report, 1 + HeaderLength, msg, 0, length);
            return msg;
        }
    }
}
