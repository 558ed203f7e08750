/*
 * Replacement for Bluegiga's BGLib, written from this project's callers and the dongle's serial
 * protocol (BGAPI): the command builders that BluegigaBLEConnector sends, and Parse, which gathers
 * the dongle's packets from the byte stream and raises the events the connector listens to.
 * Packets of other classes and ids are passed over.
 */
namespace Bluegiga
{
    public class BGLib
    {
        public event Bluegiga.BLE.Events.System.BootEventHandler BLEEventSystemBoot;
        public event Bluegiga.BLE.Events.GAP.ScanResponseEventHandler BLEEventGAPScanResponse;
        public event Bluegiga.BLE.Events.Connection.StatusEventHandler BLEEventConnectionStatus;
        public event Bluegiga.BLE.Events.Connection.DisconnectedEventHandler BLEEventConnectionDisconnected;
        public event Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventHandler BLEEventATTClientProcedureCompleted;
        public event Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventHandler BLEEventATTClientFindInformationFound;
        public event Bluegiga.BLE.Events.ATTClient.AttributeValueEventHandler BLEEventATTClientAttributeValue;
        public event Bluegiga.BLE.Responses.GAP.SetScanParametersEventHandler BLEResponseGAPSetScanParameters;
        public event Bluegiga.BLE.Responses.ATTClient.AttributeWriteEventHandler BLEResponseATTClientAttributeWrite;

        private const byte CLASS_SYSTEM = 0, CLASS_CONNECTION = 3, CLASS_ATTCLIENT = 4, CLASS_GAP = 6;

        /// <summary> The packet being gathered: a 4-byte header, then its payload. </summary>
        private byte[] _Packet = new byte[4 + 2047];
        private int _PacketPos = 0;

        private static byte[] Command(byte cls, byte id, params byte[] payload)
        {
            byte[] packet = new byte[4 + payload.Length];
            packet[0] = (byte)((payload.Length >> 8) & 0x07);
            packet[1] = (byte)payload.Length;
            packet[2] = cls;
            packet[3] = id;
            payload.CopyTo(packet, 4);
            return packet;
        }

        public byte[] BLECommandSystemReset(byte boot_in_dfu)
        {
            return Command(CLASS_SYSTEM, 0, boot_in_dfu);
        }

        public byte[] BLECommandSystemGetConnections()
        {
            return Command(CLASS_SYSTEM, 6);
        }

        public byte[] BLECommandGAPSetScanParameters(ushort scan_interval, ushort scan_window, byte active)
        {
            return Command(CLASS_GAP, 7, (byte)scan_interval, (byte)(scan_interval >> 8),
                (byte)scan_window, (byte)(scan_window >> 8), active);
        }

        public byte[] BLECommandGAPDiscover(byte mode)
        {
            return Command(CLASS_GAP, 2, mode);
        }

        public byte[] BLECommandGAPEndProcedure()
        {
            return Command(CLASS_GAP, 4);
        }

        public byte[] BLECommandGAPConnectDirect(byte[] address, byte addr_type, ushort conn_interval_min,
            ushort conn_interval_max, ushort timeout, ushort latency)
        {
            byte[] payload = new byte[15];
            global::System.Array.Copy(address, payload, 6);
            payload[6] = addr_type;
            ushort[] values = { conn_interval_min, conn_interval_max, timeout, latency };
            for (int i = 0; i < values.Length; i++)
            {
                payload[7 + 2 * i] = (byte)values[i];
                payload[8 + 2 * i] = (byte)(values[i] >> 8);
            }
            return Command(CLASS_GAP, 3, payload);
        }

        public byte[] BLECommandATTClientAttributeWrite(byte connection, ushort atthandle, byte[] data)
        {
            byte[] payload = new byte[4 + data.Length];
            payload[0] = connection;
            payload[1] = (byte)atthandle;
            payload[2] = (byte)(atthandle >> 8);
            payload[3] = (byte)data.Length;
            data.CopyTo(payload, 4);
            return Command(CLASS_ATTCLIENT, 5, payload);
        }

        public byte[] BLECommandConnectionDisconnect(byte connection)
        {
            return Command(CLASS_CONNECTION, 0, connection);
        }

        /// <summary>
        /// Takes the dongle's stream one byte at a time; once the header's length has arrived in
        /// full, the packet is handed to Dispatch and the next byte starts a new packet.
        /// </summary>
        public void Parse(byte ch)
        {
            _Packet[_PacketPos++] = ch;
            if (_PacketPos < 4)
                return;
            int length = ((_Packet[0] & 0x07) << 8) | _Packet[1];
            if (_PacketPos < 4 + length)
                return;
            _PacketPos = 0;
            byte[] payload = new byte[length];
            global::System.Array.Copy(_Packet, 4, payload, 0, length);
            Dispatch((_Packet[0] & 0x80) != 0, _Packet[2], _Packet[3], payload);
        }

        private static ushort UInt16(byte[] p, int at)
        {
            return (ushort)(p[at] | (p[at + 1] << 8));
        }

        /// <summary> A uint8array field: one length byte, then that many bytes. </summary>
        private static byte[] Array8(byte[] p, int at)
        {
            byte[] value = new byte[p[at]];
            global::System.Array.Copy(p, at + 1, value, 0, value.Length);
            return value;
        }

        /// <summary>
        /// Some events and responses hand on fewer fields than BGLib's do: connection status gives
        /// only the connection handle, while disconnected, procedure completed, set scan parameters
        /// and attribute write pass none of their connection, reason, result or handle values.
        /// </summary>
        private void Dispatch(bool isEvent, byte cls, byte id, byte[] p)
        {
            if (isEvent)
            {
                // Boot is raised with empty arguments here, unlike BGLib, whose boot event reports
                // the dongle's version, build, protocol and hardware numbers.
                if (cls == CLASS_SYSTEM && id == 0)
                    BLEEventSystemBoot?.Invoke(this, new Bluegiga.BLE.Events.System.BootEventArgs());
                else if (cls == CLASS_GAP && id == 0)
                {
                    // Unlike BGLib, only rssi, sender and data are handed on; the packet type
                    // (byte 1), address type (byte 8) and bond (byte 9) are read past.
                    byte[] sender = new byte[6];
                    global::System.Array.Copy(p, 2, sender, 0, 6);
                    BLEEventGAPScanResponse?.Invoke(this, new Bluegiga.BLE.Events.GAP.ScanResponseEventArgs((sbyte)p[0], sender, Array8(p, 10)));
                }
                else if (cls == CLASS_CONNECTION && id == 0)
                    BLEEventConnectionStatus?.Invoke(this, new Bluegiga.BLE.Events.Connection.StatusEventArgs(p[0]));
                else if (cls == CLASS_CONNECTION && id == 4)
                    BLEEventConnectionDisconnected?.Invoke(this, new Bluegiga.BLE.Events.Connection.DisconnectedEventArgs());
                else if (cls == CLASS_ATTCLIENT && id == 1)
                    BLEEventATTClientProcedureCompleted?.Invoke(this, new Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventArgs());
                else if (cls == CLASS_ATTCLIENT && id == 4)
                    BLEEventATTClientFindInformationFound?.Invoke(this, new Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventArgs(p[0], UInt16(p, 1), Array8(p, 3)));
                else if (cls == CLASS_ATTCLIENT && id == 5)
                    BLEEventATTClientAttributeValue?.Invoke(this, new Bluegiga.BLE.Events.ATTClient.AttributeValueEventArgs(p[0], UInt16(p, 1), Array8(p, 4)));
            }
            else if (cls == CLASS_GAP && id == 7)
                BLEResponseGAPSetScanParameters?.Invoke(this, new Bluegiga.BLE.Responses.GAP.SetScanParametersEventArgs());
            else if (cls == CLASS_ATTCLIENT && id == 5)
                BLEResponseATTClientAttributeWrite?.Invoke(this, new Bluegiga.BLE.Responses.ATTClient.AttributeWriteEventArgs());
        }
    }
}
