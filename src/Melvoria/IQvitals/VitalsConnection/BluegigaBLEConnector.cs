/*
 * Drives the dongle over a serial port through BGLib, from finding the port to sending data.
 * Commands go out through WriteToBLED. Replies come in on an asynchronous read loop that feeds
 * each byte to bgLib.Parse, whose events run the Helpers handlers on that read thread. The
 * handlers reach blocking callers through static fields: _Event, _SendEvent, melvoriaAddr,
 * melvoriaConnectionId and the attribute handles. The expected order is Get, FindDevice,
 * SetScanParameters, ScanForIQvitalsDevices, Connect, then Write. Any serial, write or parse
 * failure drops the state to NOTFOUND, and only FindDevice sets FOUND again.
 */
using System;
using System.Threading;
using System.Linq;
using System.Collections.Generic;
using System.IO.Ports;
using Bluegiga.BLE.Events.System;
using Bluegiga.BLE.Events.GAP;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Responses.GAP;
using Bluegiga.BLE.Responses.ATTClient;
using Bluegiga;
using System.Text;

namespace Melvoria.IQvitals.VitalsConnection
{
    internal class BluegigaBLEConnector : BLEConnectorBase
    {
        #region Bluegiga API commands

        /// <summary>
        /// Lets the static callbacks reach the single instance; ResetSerialPort locks on it, so Get
        /// must have run before any reset.
        /// </summary>
        private static BluegigaBLEConnector _This;

        private const byte GAP_DISCOVER_LIMITED = 0;
        private const byte GAP_DISCOVER_GENERIC = 1;
        private const byte GAP_DISCOVER_OBSERVATION = 2;

        private const ushort MELVORIA_TRANSMIT_SERVICE_UUID = 0xAAC2;
        private const ushort MELVORIA_RECEIVE_SERVICE_UUID = 0xAAC1;
        #endregion

        #region Variables
        private static SerialPort serialAPI = null;
        /// <summary>
        /// _Event is one auto-reset signal shared by the scan-parameter, connection-status and
        /// attribute-discovery handlers, so each blocking wait is released by whichever of them
        /// sets it next. _ScannerMutex allows one scan at a time.
        /// </summary>
        private static AutoResetEvent _Event = new AutoResetEvent(false);
        private static Mutex _ScannerMutex = new Mutex();
        /// <summary>
        /// Maps a sender address string to its sighting count; replaced at the start of every scan.
        /// </summary>
        private Dictionary<string, int> _DetectedDevices = new Dictionary<string, int>();
        private static byte melvoriaConnectionId = 0x00;
        private static ushort melvoriaAttTransmitId = 0x00;
        private static bool melvoriaAttTransmitId_Received = false;
        private static ushort melvoriaAttReceiveId = 0x00;
        private static bool melvoriaAttReceiveId_Received = false;
        private static BGLib bgLib = null;
        private static DateTime timeLastRequestSent = new DateTime();
        /// <summary>
        /// Address that Connect dials: cleared at each scan start, then filled with the first
        /// matching monitor that scan reports.
        /// </summary>
        private static byte[] melvoriaAddr = new byte[6] { 0, 0, 0, 0, 0, 0 };
        private byte[] _melvoriaAdvertise = new byte[] { (byte)'M', (byte)'i', (byte)'d', (byte)'m', (byte)'a', (byte)'r', (byte)'k', (byte)'-', (byte)'V', (byte)'S', (byte)'M' };
        private static bool _ScanParametersSet = false;
        /// <summary>
        /// Once set, it stays true and lengthens every later scan window from 400 to 700 ms.
        /// </summary>
        private bool _HadTooMany = false;
        /// <summary>
        /// Starts signalled so the first Write does not wait; cleared on each send and set again
        /// when the attribute procedure completes.
        /// </summary>
        private static AutoResetEvent _SendEvent = new AutoResetEvent(true);
        private static bool init_in_progress = false;
        #endregion

        #region Constructors
        /// <summary>
        /// Private, so instances come only from Get; records itself in _This and attaches the BGLib
        /// handlers.
        /// </summary>
        private BluegigaBLEConnector()
        {
            _This = this;
            BLEConnectorState = BLEConnectorStateEnum.NOTFOUND;
            bgLibInit();
        }
        #endregion

        #region Destructors
        /// <summary>
        /// Tears down the shared static state: disposes the wait handles, reboots and closes the
        /// dongle port, detaches handlers and clears _This.
        /// </summary>
        ~BluegigaBLEConnector()
        {
            _ScannerMutex.Dispose();
            _SendEvent.Dispose();
            _Event.Dispose();
            ResetSerialPort(true);
            releaseBgLib();
            _This = null;
        }

        /// <summary>
        /// Removing a newly created delegate works because C# matches delegates by target and
        /// method. Paired with bgLibInit after a failure, it makes later bytes go to a new BGLib.
        /// </summary>
        private void releaseBgLib()
        {
            bgLib.BLEResponseGAPSetScanParameters -= new Bluegiga.BLE.Responses.GAP.SetScanParametersEventHandler(GAPSetScanParamsResponseEvent);
            bgLib.BLEEventGAPScanResponse -= new Bluegiga.BLE.Events.GAP.ScanResponseEventHandler(GAPScanResultsEvent);
            bgLib.BLEEventConnectionStatus -= new Bluegiga.BLE.Events.Connection.StatusEventHandler(ConnectionEvent);
            bgLib.BLEEventConnectionDisconnected -= new Bluegiga.BLE.Events.Connection.DisconnectedEventHandler(DisconnectionEvent);
            bgLib.BLEEventATTClientFindInformationFound -= new Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventHandler(ATTClientFindInformationResultsEvent);
            bgLib.BLEResponseATTClientAttributeWrite -= new Bluegiga.BLE.Responses.ATTClient.AttributeWriteEventHandler(WriteAttributeEvent);
            bgLib.BLEEventATTClientAttributeValue -= new Bluegiga.BLE.Events.ATTClient.AttributeValueEventHandler(AttributeValueEvent);

            bgLib.BLEEventATTClientProcedureCompleted -= new Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventHandler(bgLib_BLEEventATTClientProcedureCompleted);
            bgLib.BLEEventConnectionStatus -= new Bluegiga.BLE.Events.Connection.StatusEventHandler(bgLib_BLEEventConnectionStatus);
            bgLib = null;
        }

        /// <summary>
        /// Does nothing while bgLib exists, so repeated calls never subscribe a handler twice.
        /// </summary>
        private void bgLibInit()
        {
            if (bgLib == null)
            {
                bgLib = new BGLib();
                bgLib.BLEResponseGAPSetScanParameters += GAPSetScanParamsResponseEvent;
                bgLib.BLEEventGAPScanResponse += GAPScanResultsEvent;
                bgLib.BLEEventConnectionStatus += ConnectionEvent;
                bgLib.BLEEventConnectionDisconnected += DisconnectionEvent;
                bgLib.BLEEventATTClientFindInformationFound += ATTClientFindInformationResultsEvent;
                bgLib.BLEResponseATTClientAttributeWrite += WriteAttributeEvent;
                bgLib.BLEEventATTClientAttributeValue += AttributeValueEvent;

                bgLib.BLEEventATTClientProcedureCompleted += bgLib_BLEEventATTClientProcedureCompleted;
                bgLib.BLEEventConnectionStatus += bgLib_BLEEventConnectionStatus;
            }
        }

        /// <summary>
        /// If another thread is already initializing, returns at once without touching the port.
        /// Otherwise it sets the handles to 50 and 46, which stay in use until discovery reports
        /// others, and replaces the serial port.
        /// </summary>
        private void BLEConnInitialize()
        {
            lock( this)
            {
                if (init_in_progress) return;
                init_in_progress = true;
                melvoriaAttTransmitId = 50;
                melvoriaAttTransmitId_Received = false;
                melvoriaAttReceiveId = 46;
                melvoriaAttReceiveId_Received = false;
            }
            // Runs outside the lock, so the 1.5 s pause in ResetSerialPort does not hold the
            // instance lock.
            ResetSerialPort();
            lock (this)
            {
                _ScanParametersSet = false;
                // A fresh port with no settings; FindDevice names, configures and opens it.
                serialAPI = new SerialPort();
                serialAPI.ErrorReceived += new SerialErrorReceivedEventHandler(serialAPI_ErrorReceived);
                init_in_progress = false;
            }
        }

        /// <summary>
        /// While the port is open, waits for any running scan and, if reboot is set, sends a system
        /// reset first. The port is swapped to null under the lock so the read loop and WriteToBLED
        /// see it gone. It is then closed and disposed, ignoring errors, and the 1.5 s pause
        /// happens only if a port existed.
        /// </summary>
        private static void ResetSerialPort(bool reboot = false)
        {
            if (serialAPI != null)
            {
                try
                {
                    serialAPI.ErrorReceived -= new SerialErrorReceivedEventHandler(serialAPI_ErrorReceived);
                }
                catch { }
                if (serialAPI.IsOpen)
                {
                    // Every exit path of a scan clears _scanning, so this spin ends once the
                    // current scan returns.
                    while (_This._scanning)
                        Thread.Sleep(0);
                    if (reboot)
                    {
                        byte[] x = bgLib.BLECommandSystemReset(0);
                        _This.WriteToBLED(x);
                    }
                }
            }
            SerialPort p = null;
            lock (_This)
            {
                p = serialAPI;
                serialAPI = null;
            }
            if (p != null)
            {
                if (p.IsOpen)
                {
                    try
                    {
                        p.Close();
                    }
                    catch { }
                }
                try
                {
                    p.Dispose();
                }
                catch { }
                Thread.Sleep(1500);     
            }
        }

        private void bgLib_BLEEventSystemBoot(object sender, BootEventArgs e)
        {
            bgLib.BLEEventSystemBoot -= new Bluegiga.BLE.Events.System.BootEventHandler(bgLib_BLEEventSystemBoot);
            _Event.Set();
        }

        /// <summary>
        /// Lazily creates the one connector; every later call returns the same instance.
        /// </summary>
        public static BLEConnectorBase Get()
        {
            if (_Instance == null)
                _Instance = new BluegigaBLEConnector();
            return _Instance;
        }

        public override string Name
        {
            get
            {
                return "Bluegiga BLED112 dongle";
            }
        }
        #endregion

        #region Public API
        /// <summary>
        /// Picks the dongle's COM port by its description, configures and opens it, starts the read
        /// loop and reports FOUND. If several ports match, the last one listed wins because the
        /// loop continues after each match. Returns false on any failure. If nothing matched it
        /// first pauses 2 s, so a caller retrying in a loop polls at most every 2 s.
        /// </summary>
        public override bool FindDevice()
        {
            BLEConnInitialize();
            bool found = false;
            foreach (ComPortInfo info in ComPortInfo.GetComPortsInfo())
            {
                try
                {
                    if (info.Description.IndexOf("bluegiga", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        serialAPI.PortName = info.Name;
                        found = true;
                        continue;
                    }
                    if (info.Description.IndexOf("Melvoria BLE", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        serialAPI.PortName = info.Name;
                        found = true;
                        continue;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            if (found)
            {
                try
                {
                    serialAPI.WriteTimeout = 250;
                    serialAPI.Handshake = Handshake.RequestToSend;
                    serialAPI.BaudRate = 256000;
                    serialAPI.DataBits = 8;
                    serialAPI.StopBits = StopBits.One;
                    serialAPI.Parity = Parity.None;
                    serialAPI.Encoding = Encoding.UTF8;

                    // A failed Open pauses 1.5 s and rethrows, which the outer catch turns into a
                    // false result.
                    serialAPI.DtrEnable = true;
                    while (true)
                    {
                        try
                        {
                            serialAPI.Open();
                            break;
                        }
                        catch (Exception x)
                        {
                            Thread.Sleep(1500);
                            throw x;
                        }
                    }
                    // Each completed BeginRead copies out the bytes it received and feeds them one
                    // by one to bgLib.Parse, which raises the handlers below on this callback
                    // thread. It then starts the next read. The loop ends when the port is gone or
                    // closed, or on any exception, and each exception reports NOTFOUND.
                    Action kickoffRead = null;
                    kickoffRead = new Action(delegate ()
                    {
                        if (serialAPI != null && serialAPI.IsOpen)
                        {
                            serialAPI.BaseStream.BeginRead(serialReadBuffer, 0, serialReadBuffer.Length, delegate (IAsyncResult ar)
                            {
                                try
                                {
                                    if (serialAPI == null || !serialAPI.IsOpen)
                                        return;
                                    int actualLength = serialAPI.BaseStream.EndRead(ar);
                                    byte[] ba = new byte[actualLength];
                                    Buffer.BlockCopy(serialReadBuffer, 0, ba, 0, actualLength);
                                    try
                                    {
                                        foreach (byte x in ba)
                                        {
                                            bgLib.Parse(x);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // A parse failure replaces the parser before reporting
                                        // NOTFOUND, so bytes after the next FindDevice reach a new
                                        // BGLib.
                                        _This.releaseBgLib();
                                        _This.bgLibInit();
                                        _This.FireStateChanged(BLEConnectorStateEnum.NOTFOUND);
                                        return;
                                    }
                                    kickoffRead();
                                }
                                catch (Exception)
                                {
                                    FireStateChanged(BLEConnectorStateEnum.NOTFOUND);
                                    return;
                                }
                            }, null);
                        }
                    });
                    kickoffRead();
                    FireStateChanged(BLEConnectorStateEnum.FOUND);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            Thread.Sleep(2000);
            return false;
        }

        /// <summary>
        /// Sends the scan parameters once and waits up to 1 s for GAPSetScanParamsResponseEvent to
        /// signal _Event. Success is remembered until BLEConnInitialize clears it. On a timeout the
        /// parser is rebuilt and the state drops to NOTFOUND.
        /// </summary>
        public override bool SetScanParameters()
        {
            if (_ScanParametersSet == false)
            {
                timeLastRequestSent = DateTime.Now;
                byte[] x = bgLib.BLECommandGAPSetScanParameters(400, 200, 1);
                WriteToBLED(x);
                _ScanParametersSet = _Event.WaitOne( 1000 );
            }
            if( _ScanParametersSet == false)
            {
                releaseBgLib();
                bgLibInit();
                FireStateChanged(BLEConnectorStateEnum.NOTFOUND);
            }
            return _ScanParametersSet;
        }

        /// <summary>
        /// _scanning makes ResetSerialPort wait and makes ConnectionEvent close stray connections;
        /// _scanFoundSomething records whether any scan response arrived.
        /// </summary>
        private bool _scanning = false;
        private bool _scanFoundSomething = false;
        /// <summary>
        /// Runs one discovery window and returns how many monitors it counts. A state check follows
        /// each command write, because a failed write or serial error sets NOTFOUND. Every early
        /// exit clears _scanning and releases the mutex.
        /// </summary>
        public override int ScanForIQvitalsDevices()
        {
            if (BLEConnectorState == BLEConnectorStateEnum.NOTFOUND)
                return 0;
            _ScannerMutex.WaitOne();
            _scanning = true;
            _scanFoundSomething = false;
            if (BLEConnectorState == BLEConnectorStateEnum.NOTFOUND)
            {
                _scanning = false;
                _ScannerMutex.ReleaseMutex();
                return 0;
            }
            if (BLEConnectorState != BLEConnectorStateEnum.CONNECTED)
            {
                byte[] x = bgLib.BLECommandSystemGetConnections();
                WriteToBLED(x);
            }

            if (BLEConnectorState == BLEConnectorStateEnum.NOTFOUND)
            {
                _scanning = false;
                _ScannerMutex.ReleaseMutex();
                return 0;
            }
            // Clearing the address lets GAPScanResultsEvent store the first monitor seen in this
            // scan.
            for (int i = 0; i < melvoriaAddr.Length; i++)
                melvoriaAddr[i] = 0;
            var prevDevices = _DetectedDevices;
            _DetectedDevices = new Dictionary<string, int>();

            timeLastRequestSent = DateTime.Now;
            byte[] scanCmd = bgLib.BLECommandGAPDiscover(GAP_DISCOVER_GENERIC);
            WriteToBLED(scanCmd);
            if (BLEConnectorState == BLEConnectorStateEnum.NOTFOUND)
            {
                _scanning = false;
                _ScannerMutex.ReleaseMutex();
                return 0;
            }
            // Waking every 50 ms to check for NOTFOUND; these waits also use up any stray _Event
            // signal.
            int scanTime = 400;
            if (_HadTooMany)
                scanTime = 700;
            DateTime start = DateTime.Now;
            while ((DateTime.Now - start).TotalMilliseconds < scanTime)
            {
                _Event.WaitOne(50);
                if (BLEConnectorState == BLEConnectorStateEnum.NOTFOUND)
                {
                    _scanning = false;
                    _ScannerMutex.ReleaseMutex();
                    return 0;
                }
            }
            scanCmd = bgLib.BLECommandGAPEndProcedure();
            WriteToBLED(scanCmd);
            if (BLEConnectorState == BLEConnectorStateEnum.NOTFOUND)
            {
                _scanning = false;
                _ScannerMutex.ReleaseMutex();
                return 0;
            }
            // Gives late scan responses 100 ms before counting.
            _Event.WaitOne(100);
            int count = _DetectedDevices.Count;
            // While connected, a key also seen in the previous scan gets the previous value plus
            // one. With one sighting per scan, a monitor goes 1, 2, 3, 4 and counts only on its
            // fourth straight scan, when it exceeds 3. Any counted monitor then sets _HadTooMany.
            if (BLEConnectorState == BLEConnectorStateEnum.CONNECTED)
            {
                foreach (var prevDevice in prevDevices)
                {
                    if (_DetectedDevices.ContainsKey(prevDevice.Key))
                        _DetectedDevices[prevDevice.Key] = prevDevice.Value + 1;
                }
                count = _DetectedDevices.Count(x => x.Value > 3);
                if (count > 0)
                    _HadTooMany = true;
            }
            _scanning = false;
            _ScannerMutex.ReleaseMutex();
            if (count > 1)
                _HadTooMany = true;
            // No monitor and no scan response of any kind while not connected: the dongle is
            // rebooted and the port closed, so FindDevice has to run again.
            if (count == 0 && _scanFoundSomething == false)
            {
                if (BLEConnectorState != BLEConnectorStateEnum.CONNECTED)
                {
                    ResetSerialPort(true);
                    FireStateChanged(BLEConnectorStateEnum.NOTFOUND);
                }
            }
            return count;
        }

        private bool _isConnecting = false;
        /// <summary>
        /// Waits up to 500 ms for ConnectionEvent, which stores the connection handle and signals
        /// _Event while _isConnecting is set. On success it writes 0x01 0x00 to the handle just
        /// after melvoriaAttReceiveId, pauses 100 ms and reports CONNECTED.
        /// </summary>
        public override bool Connect()
        {
            byte[] x = bgLib.BLECommandGAPConnectDirect(melvoriaAddr, 0, 0x0010, 0x14, 0x64, 0);
            _isConnecting = true;
            WriteToBLED(x);
            bool found = _Event.WaitOne(500);
            _isConnecting = false;
            if (found)
            {
                x = bgLib.BLECommandATTClientAttributeWrite(melvoriaConnectionId, (ushort)(melvoriaAttReceiveId + 1), new byte[] { 0x01, 0 });
                WriteToBLED(x);
				Thread.Sleep(100);
                FireStateChanged(BLEConnectorStateEnum.CONNECTED);
            }
            return found;
        }

        DateTime _lastConnectTime = DateTime.Now;

        /// <summary>
        /// Reports DISCONNECTED at once, without waiting for the dongle's disconnect event.
        /// </summary>
        public override void Disconnect()
        {
            byte[] x = bgLib.BLECommandConnectionDisconnect(melvoriaConnectionId);
            WriteToBLED(x);
            FireStateChanged(BLEConnectorStateEnum.DISCONNECTED);
        }

        /// <summary>
        /// Keeps one attribute write in flight: waits up to 500 ms for the previous write to
        /// complete, then sends anyway. The signal is cleared before sending and set again if the
        /// send fails, so a dead port does not make every later Write wait.
        /// </summary>
        public override void Write(byte[] data)
        {
            _SendEvent.WaitOne(500);
            byte[] x = bgLib.BLECommandATTClientAttributeWrite(melvoriaConnectionId, melvoriaAttTransmitId, data);
            _SendEvent.Reset();
            if ( !WriteToBLED(x) )
                _SendEvent.Set();
        }

        public override void Reset()
        {
            ResetSerialPort(true);
        }

        /// <summary>
        /// Any serial error counts as losing the dongle.
        /// </summary>
        private static void serialAPI_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            _This.FireStateChanged(BLEConnectorStateEnum.NOTFOUND);
        }
        #endregion

        #region Helpers
        public void GAPSetScanParamsResponseEvent(object sender, SetScanParametersEventArgs e)
        {
            _Event.Set();
        }
        /// <summary>
        /// Reused by every read; each completed read copies its bytes out before the next read
        /// starts.
        /// </summary>
        private byte[] serialReadBuffer = new byte[2000];
        /// <summary>
        /// Runs on the read thread for each scan response, and any response at all sets
        /// _scanFoundSomething. Only data whose bytes 2-12 equal _melvoriaAdvertise, with RSSI of
        /// -80 or stronger, is counted. Data of 11 or 12 bytes passes the length test but yields a
        /// short slice, which ByteArraysAreEqual rejects.
        /// </summary>
        public void GAPScanResultsEvent(object sender, Bluegiga.BLE.Events.GAP.ScanResponseEventArgs e)
        {
            _scanFoundSomething = true;
            if (e.data.Length > 10)
            {
                if (ByteArraysAreEqual(e.data.Skip(2).Take(11).ToArray(), _melvoriaAdvertise, 11))
                {
                    if (e.rssi < -80)
                        return;
                    // The key joins the six address bytes in decimal, e.g. "1|2|3|4|5|6".
                    string s = string.Join("|", e.sender);
                    if (!_DetectedDevices.ContainsKey(s))
                        _DetectedDevices.Add(s, 1);
                    else
                        _DetectedDevices[s]++;
                    if (!melvoriaAddr.SequenceEqual(e.sender))
                    {
                        // The address is copied only while this scan knows a single monitor, so
                        // with several nearby the first one seen stays the Connect target.
                        if (_DetectedDevices.Count() == 1)
                        {
                            for (int i = 0; i < 6; i++)
                                melvoriaAddr[i] = e.sender[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Claims a new connection only during Connect; one reported mid-scan is closed at once
        /// unless the dongle is lost.
        /// </summary>
        public void ConnectionEvent(object sender, Bluegiga.BLE.Events.Connection.StatusEventArgs e)
        {
            if( _isConnecting)
            {
                melvoriaConnectionId = e.connection;
                _Event.Set();
                _lastConnectTime = DateTime.Now;
            }
            else if (_scanning)
            {
            if (BLEConnectorState != BLEConnectorStateEnum.NOTFOUND)
                {
                    byte[] x = bgLib.BLECommandConnectionDisconnect(e.connection);
                    WriteToBLED(x);
                }
            }
        }

        /// <summary>
        /// Any disconnect is answered with a disconnect command for the current handle and reported
        /// as DISCONNECTED.
        /// </summary>
        public void DisconnectionEvent(object sender, Bluegiga.BLE.Events.Connection.DisconnectedEventArgs e)
        {
            byte[] x = bgLib.BLECommandConnectionDisconnect(melvoriaConnectionId);
            WriteToBLED(x);
            FireStateChanged(BLEConnectorStateEnum.DISCONNECTED);
        }

        /// <summary>
        /// In a 128-bit UUID given little-endian, bytes 12 and 13 hold the 16-bit short form: 0xC2
        /// then 0xAA gives 0xAAC2, the transmit UUID. Results for other connections are ignored,
        /// and _Event is signalled once both handles have arrived.
        /// </summary>
        public void ATTClientFindInformationResultsEvent(object sender, Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventArgs e)
        {
            if (e.connection == melvoriaConnectionId)
            {
                if (e.uuid.Length == 16)
                {
                    ushort uuid = (ushort)((e.uuid[13] << 8) | e.uuid[12]);
                    if (uuid == MELVORIA_TRANSMIT_SERVICE_UUID)
                    {
                        melvoriaAttTransmitId = e.chrhandle;
                        melvoriaAttTransmitId_Received = true;
                    }
                    else if (uuid == MELVORIA_RECEIVE_SERVICE_UUID)
                    {
                        melvoriaAttReceiveId = e.chrhandle;
                        melvoriaAttReceiveId_Received = true;
                    }
                    if (melvoriaAttTransmitId_Received && melvoriaAttReceiveId_Received)
                    {
                        _Event.Set();
                    }
                }
            }
        }
        /// <summary>
        /// Releases the next Write.
        /// </summary>
        private void bgLib_BLEEventATTClientProcedureCompleted(object sender, ProcedureCompletedEventArgs e)
        {
            _SendEvent.Set();
        }

        private void bgLib_BLEEventConnectionStatus(object sender, Bluegiga.BLE.Events.Connection.StatusEventArgs e)
        {
            bgLib.BLECommandConnectionDisconnect(e.connection);
        }

        public void WriteAttributeEvent(object sender, Bluegiga.BLE.Responses.ATTClient.AttributeWriteEventArgs e)
        {
        }
        /// <summary>
        /// Only values from the receive handle on the current connection go on to frame reassembly.
        /// </summary>
        public void AttributeValueEvent(object sender, Bluegiga.BLE.Events.ATTClient.AttributeValueEventArgs e)
        {
            if(e.connection == melvoriaConnectionId && e.atthandle == melvoriaAttReceiveId)
            {
                SaveMelvoriaMessageData(e.value);
            }
        }
        /// <summary>
        /// Writes straight to the port stream, and len 0 means the whole array. Returns false if
        /// the port is missing or closed, or if the write throws, which also reports NOTFOUND.
        /// </summary>
        internal bool WriteToBLED(byte[] msg, int len = 0)
        {
            try
            {
                if (serialAPI != null && serialAPI.IsOpen)
                {
                    serialAPI.BaseStream.Write(msg, 0, len == 0 ? msg.Length : len);
                    return true;
                }
            }
            catch (Exception)
            {
                FireStateChanged(BLEConnectorStateEnum.NOTFOUND);
            }
            return false;
        }
        static BLEConnectorBase _Instance = null;
        #endregion
    }
}
