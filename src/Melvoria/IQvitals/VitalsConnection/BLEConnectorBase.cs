/*
 * Shared base for BLE connectors. It holds the connection state and raises StateChanged only on a
 * real change. It also rebuilds whole messages from the monitor's fixed 20-byte frames and raises
 * them through MessageReceived. Subclasses override the device operations and pass each received
 * frame to SaveMelvoriaMessageData. The reassembly fields are static, so all instances share one
 * in-progress message.
 */
using System;
using System.Linq;
using System.Text;

namespace Melvoria.IQvitals.VitalsConnection
{
    internal class BLEConnectorBase
    {
        private const ushort MELVORIA_TRANSMIT_SERVICE_UUID = 0xAAC2;
        private const ushort MELVORIA_RECEIVE_SERVICE_UUID = 0xAAC1;

        /// <summary>
        /// Holds the partial multi-frame message (at most 50 payload bytes), how many bytes are
        /// stored, and the previous accepted frame ID. That ID starts as SINGLE_FRAME_ID, so a LAST
        /// frame is rejected unless a continuous frame came first.
        /// </summary>
        private static byte[] inProcessParsedMessageData = new byte[50];
        private static int inProcessDataOffset = 0;
        private static byte lastFrameIdValue = SINGLE_FRAME_ID;

        public delegate void BLEConnectorStateChangedDelegate(BLEConnectorStateEnum state);
        public delegate void MessageReceivedDelegate(byte[] msg);

        public enum BLEConnectorStateEnum { NOTFOUND, FOUND, CONNECTED, DISCONNECTED }
        public enum MelvoriaMsgErrorCodeType
        {
            NO_ERROR = 0,
            RECEIVED_MSG_LENGTH_ERROR = 1,
            PROTOCOL_ERROR_MDG_HDR = 2,
            FRAME_ID_ERROR = 3,
            FRAME_CONTINUATION_ERROR = 4,
            ENCODED_NUM_MSG_BYTES_ERROR = 5
        }

        /// <summary>
        /// Frame ID flags in byte 4: a message fits in one SINGLE frame, or is sent as CONTINUOUS
        /// frames closed by a LAST frame.
        /// </summary>
        public const byte SINGLE_FRAME_ID = 0x10;
        public const byte CONTINUOUS_FRAME_ID = 0x20;
        public const byte LAST_FRAME_ID = 0x40;

        public event MessageReceivedDelegate MessageReceived = null;
        public event BLEConnectorStateChangedDelegate StateChanged = null;

        protected BLEConnectorBase()
        {
        }

        public virtual string Name
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The base versions of these device operations throw NotImplementedException, so a
        /// connector must override each one it uses; Reset defaults to doing nothing.
        /// </summary>
        public virtual bool FindDevice()
        {
            throw new NotImplementedException();
        }
        public virtual bool SetScanParameters()
        {
            throw new NotImplementedException();
        }
        public virtual int ScanForIQvitalsDevices()
        {
            throw new NotImplementedException();
        }
        public virtual bool Connect()
        {
            throw new NotImplementedException();
        }
        public virtual void Disconnect()
        {
            throw new NotImplementedException();
        }
        public virtual void Write(byte[] msg)
        {
            throw new NotImplementedException();
        }

        public virtual void Reset() { }

        public BLEConnectorStateEnum BLEConnectorState { get; set; } = BLEConnectorStateEnum.NOTFOUND;
        /// <summary>
        /// Duplicate reports are swallowed, so several failure paths reporting NOTFOUND raise
        /// StateChanged once; handlers run synchronously on the caller's thread.
        /// </summary>
        protected void FireStateChanged( BLEConnectorStateEnum state )
        {
            if (BLEConnectorState != state)
            {
                BLEConnectorState = state;
                StateChanged?.Invoke(state);
            }
        }

        protected void FireMessageReceived(byte[] msg)
        {
            MessageReceived?.Invoke(msg);
        }

        /// <summary>
        /// Copies the string's raw UTF-16 code units, two bytes per character in machine byte
        /// order, with no text encoding.
        /// </summary>
        protected static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        protected static string ByteArrayToCharString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0} ", (char)b);
            return hex.ToString();
        }
        protected static string ByteArrayToHexString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2} ", b);
            return hex.ToString();
        }

        /// <summary>
        /// Returns false rather than throwing when either array is shorter than len, so callers may
        /// pass slices that come up short.
        /// </summary>
        protected static bool ByteArraysAreEqual(byte[] a1, byte[] a2, int len)
        {
            if (a1.Length < len || a2.Length < len) return false;
            for (int i = 0; i < len; i++)
                if (a1[i] != a2[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Frame layout: bytes 0-2 hold MDG, byte 3 the payload length, byte 4 the frame ID, and
        /// the payload starts at byte 5. A length of 0-15 keeps 5 + 15 within 20 bytes. The checks
        /// run in order and the first failure wins; any failure discards the partial message.
        /// </summary>
        protected void SaveMelvoriaMessageData(byte[] b)
        {
            MelvoriaMsgErrorCodeType melvoriaMsgErrorCode = MelvoriaMsgErrorCodeType.NO_ERROR;
            if (b.Length != 20)
            {
                melvoriaMsgErrorCode = MelvoriaMsgErrorCodeType.RECEIVED_MSG_LENGTH_ERROR;
            }
            else if (b[0] != 'M' || b[1] != 'D' || b[2] != 'G')
            {
                melvoriaMsgErrorCode = MelvoriaMsgErrorCodeType.PROTOCOL_ERROR_MDG_HDR;
            }
            else if ((lastFrameIdValue & CONTINUOUS_FRAME_ID) != 0 && ((b[4] & CONTINUOUS_FRAME_ID) == 0 && (b[4] & LAST_FRAME_ID) == 0))
            {
                melvoriaMsgErrorCode = MelvoriaMsgErrorCodeType.FRAME_CONTINUATION_ERROR;
            }
            else if ((lastFrameIdValue & CONTINUOUS_FRAME_ID) == 0 && b[4] != SINGLE_FRAME_ID && (b[4] & CONTINUOUS_FRAME_ID) == 0)
            {
                melvoriaMsgErrorCode = MelvoriaMsgErrorCodeType.FRAME_ID_ERROR;
            }
            else if (b[3] > 0x0F)
            {
                melvoriaMsgErrorCode = MelvoriaMsgErrorCodeType.ENCODED_NUM_MSG_BYTES_ERROR;
            }
            else if ((b[4] & CONTINUOUS_FRAME_ID) != 0 && inProcessDataOffset + b[3] > inProcessParsedMessageData.Length)
            {
                melvoriaMsgErrorCode = MelvoriaMsgErrorCodeType.ENCODED_NUM_MSG_BYTES_ERROR;
            }

            if (melvoriaMsgErrorCode == MelvoriaMsgErrorCodeType.NO_ERROR)
            {
                // An ID of exactly 0x10 is tested before the flag bits; an empty payload updates
                // the state but raises nothing.
                if (b[4] == SINGLE_FRAME_ID)
                {
                    byte[] msgDataBytes = b.Skip(5).Take(b[3]).ToArray();
                    if( msgDataBytes.Length != 0 )
                        FireMessageReceived(msgDataBytes);
                    inProcessDataOffset = 0;
                }
                else if ((b[4] & CONTINUOUS_FRAME_ID) != 0)
                {
                    Buffer.BlockCopy(b.Skip(5).Take(b[3]).ToArray(), 0, inProcessParsedMessageData, inProcessDataOffset, b[3]);
                    inProcessDataOffset += b[3];
                }
                else if ((b[4] & LAST_FRAME_ID) != 0)
                {
                    // Frames 0x20 (15 bytes), 0x20 (15) and 0x40 (5) yield a 35-byte message;
                    // finalMsg is sized to fit, so the last payload needs no buffer check.
                    var finalMsg = new byte[inProcessDataOffset + b[3]];
                    Buffer.BlockCopy(inProcessParsedMessageData, 0, finalMsg, 0, inProcessDataOffset);
                    Buffer.BlockCopy(b.Skip(5).Take(b[3]).ToArray(), 0, finalMsg, inProcessDataOffset, b[3]);
                    inProcessDataOffset = 0;
                    if( finalMsg.Length != 0)
                        FireMessageReceived(finalMsg);
                }
                lastFrameIdValue = b[4];
            }
            else
            {
                lastFrameIdValue = SINGLE_FRAME_ID;
                inProcessDataOffset = 0;
            }
        }
    }
}
