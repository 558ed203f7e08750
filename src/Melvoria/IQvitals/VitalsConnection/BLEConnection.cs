/*
 * Runs a Bluetooth LE link to a single IQvitals device on top of the worker thread that the base
 * class drives. TryConnect steps a state machine: find a connector, set scan parameters, scan for
 * the device, connect, then handshake. When a step fails it returns, and the base loop calls it
 * again on the next pass. Connector callbacks put received frames into a static receive queue, and
 * on a disconnect they reset the state and set a flag that TryGetMessage turns into a Disconnected
 * state. Outgoing data is cut into framed chunks of at most 15 payload bytes, and once connected a
 * background scan repeats about every half second and drops the link if that scan reports any
 * device.
 */
using Melvoria.IQvitals.VitalsConnection.Messages;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Melvoria.IQvitals.VitalsConnection
{
    internal class BLEConnection : ConnectionBase
    {
        /// <summary>
        /// Connectors tried in order by SearchForBLEDevice; being static, the list is built once by
        /// the first instance and shared by all.
        /// </summary>
        private static List<BLEConnectorBase> _BLEConnectors = null;
        /// <summary>
        /// Connector chosen by the last successful search; while it is null, each TryConnect pass
        /// restarts at SEARCH_FOR_DEVICE.
        /// </summary>
        private static BLEConnectorBase _BLEConnector = null;

        /// <summary>
        /// The order matches the ConnectingStates strings added in the constructor, because the
        /// setter publishes the enum's integer value as the index into that list.
        /// </summary>
        private enum BLEConnectStateEnum { NOT_STARTED, SEARCH_FOR_DEVICE, SET_SCAN_PARAMETERS, SEARCH_IQVITALS, CONNECT_IQVITALS, HANDSHAKE, CONNECTED };

        /// <summary>
        /// Static, so every instance reads and writes the same connect state.
        /// </summary>
        private static BLEConnectStateEnum _BLEConnectState;
        private BLEConnectStateEnum BLEConnectState
        {
            get
            {
                return _BLEConnectState;
            }
            set
            {
                _BLEConnectState = value;
                // Every assignment is published as a connecting-state number, e.g. HANDSHAKE (5)
                // makes ConnectingState read "Initiating handshake with IQvitals device".
                SetConnectingState((int)value, null);
            }
        }

        /// <summary>
        /// Filled by BLEConnector_MessageReceived and drained by TryGetMessage, always under
        /// lock(this).
        /// </summary>
        private static Queue<byte[]> m_ReceiveQueue = new Queue<byte[]>();
        /// <summary>
        /// Set after each frame is enqueued by BLEConnector_MessageReceived.
        /// </summary>
        private static AutoResetEvent _Event = new AutoResetEvent(false);
        /// <summary>
        /// Start of the current 500 ms window in which IQvitalsHandshake waits for the echo.
        /// </summary>
        private static DateTime timeLastRequestSent = new DateTime();

        /// <summary>
        /// Payload bytes per frame; the 5-byte header makes the largest frame 20 bytes.
        /// </summary>
        private const int MAX_PAYLOAD = 15;
        /// <summary>
        /// Lets FindIQvitalsDevice report TooManyDevices once per episode instead of on every scan;
        /// cleared when a scan sees at most one device.
        /// </summary>
        private static bool _ScanErrorState = false;
        /// <summary>
        /// Set by connector DISCONNECTED or NOTFOUND callbacks, turned into a Disconnected state by
        /// TryGetMessage, and cleared at the start of each TryConnect.
        /// </summary>
        private static bool _Disconnected = false;
        /// <summary>
        /// Keeps a second LaunchConnectedScan from starting while one is already waiting or
        /// scanning.
        /// </summary>
        private static bool _Scanning = false;

        /// <summary>
        /// Updated after each scan in FindIQvitalsDevice; LaunchConnectedScan waits until 500 ms
        /// have passed since then before scanning again.
        /// </summary>
        private DateTime _LastScanTime = DateTime.MaxValue;

        public BLEConnection()
            : base()
        {
            // Minimum gap in milliseconds between sends in the base ProcessLoop.
            MaxMessageSendRate = 50;
            ConnectingStates = new List<string>();
            ConnectingStates.Add("Not started");
            ConnectingStates.Add("Searching for BLE device");
            ConnectingStates.Add("Set scan parameters");
            ConnectingStates.Add("Scanning for Melvoria IQvitals Zone device");
            ConnectingStates.Add("Connecting to Melvoria IQvitals Zone device");
            ConnectingStates.Add("Initiating handshake with IQvitals device");
            ConnectingStates.Add("Connected");

            // -1 with no text makes ConnectingState return null until the first state is set.
            SetConnectingState(-1, null);
            if (_BLEConnectors == null)
            {
                _BLEConnectors = new List<BLEConnectorBase>();
                _BLEConnectors.Add(BluegigaBLEConnector.Get());
            }
        }
        ~BLEConnection()
        {
        }

        internal override void ProcessThreadExit()
        {
            // Unhooks the connector and forgets it, so the next thread run starts with a fresh
            // connector search.
            BLEConnectState = BLEConnectStateEnum.NOT_STARTED;

            if (_BLEConnector != null)
            {
                _BLEConnector.StateChanged -= BLEConnector_StateChanged;
                _BLEConnector.MessageReceived -= BLEConnector_MessageReceived;
                _BLEConnector = null;
            }
        }

        public override string Name
        {
            get
            {
                return "BLE";
            }
        }

        internal override void ProcessThreadStart()
        {
            // Cleared so the first TooManyDevices of a new run is reported.
            _ScanErrorState = false;

            if (_BLEConnector != null)
            {
                _BLEConnector.StateChanged -= BLEConnector_StateChanged;
                _BLEConnector.MessageReceived -= BLEConnector_MessageReceived;
                _BLEConnector = null;
            }
        }

        internal override void TryConnect()
        {
            // Drops frames and queued sends left over from an earlier link before connecting
            // again.
            lock (this)
            {
                if (m_ReceiveQueue != null)
                    m_ReceiveQueue.Clear();
                if (m_SendQueue != null)
                    m_SendQueue.Clear();
                _Disconnected = false;
            }

            // Each pass runs one step; a failing step returns to ProcessLoop, which calls
            // TryConnect again, and the static state carries progress across those calls.
            while (BLEConnectState != BLEConnectStateEnum.CONNECTED)
            {
                // Losing the connector forces a new search, whatever step was in progress.
                if (_BLEConnector == null)
                    BLEConnectState = BLEConnectStateEnum.SEARCH_FOR_DEVICE;

                switch (BLEConnectState)
                {
                    case BLEConnectStateEnum.NOT_STARTED:
                        BLEConnectState = BLEConnectStateEnum.SEARCH_FOR_DEVICE;
                        break;
                    case BLEConnectStateEnum.SEARCH_FOR_DEVICE:
                        if (SearchForBLEDevice())
                            BLEConnectState = BLEConnectStateEnum.SET_SCAN_PARAMETERS;
                        else
                        {
                            // No connector found; the pause limits how fast the search repeats.
                            Thread.Sleep(500);
                            return;
                        }
                        break;
                    case BLEConnectStateEnum.SET_SCAN_PARAMETERS:
                        if (SetScanParameters())
                            BLEConnectState = BLEConnectStateEnum.SEARCH_IQVITALS;
                        else
                        {
                            BLEConnectState = BLEConnectStateEnum.NOT_STARTED;
                            return;
                        }
                        break;

                    case BLEConnectStateEnum.SEARCH_IQVITALS:

                        if (FindIQvitalsDevice())
                        {
                            BLEConnectState = BLEConnectStateEnum.CONNECT_IQVITALS;
                        }
                        else
                        {
                            // If the connector reports its device as not found, go back to
                            // searching for it; otherwise wait briefly and scan again on the next
                            // call.
                            if (_BLEConnector == null || _BLEConnector.BLEConnectorState == BLEConnectorBase.BLEConnectorStateEnum.NOTFOUND)
                                BLEConnectState = BLEConnectStateEnum.SEARCH_FOR_DEVICE;
                            else
                                Thread.Sleep(100);
                            return;
                        }
                        break;
                    case BLEConnectStateEnum.CONNECT_IQVITALS:
                        if (BLEConnect())
                            BLEConnectState = BLEConnectStateEnum.HANDSHAKE;
                        else
                            BLEConnectState = BLEConnectStateEnum.SEARCH_IQVITALS;
                        break;
                    case BLEConnectStateEnum.HANDSHAKE:
                        if (IQvitalsHandshake())
                        {
                            BLEConnectState = BLEConnectStateEnum.CONNECTED;
                            // Putting the base State to Connected lets ProcessLoop enter its
                            // message loop.
                            FireStateChanged(ConnectionState.Connected);

                            // The watchdog scan runs on its own task so TryConnect can return at
                            // once.
                            Task.Run(() =>
                            {
                                LaunchConnectedScan();
                            });
                        }
                        else
                        {
                            // IQvitalsHandshake has already reset the connector and the state to
                            // NOT_STARTED.
                            Thread.Sleep(100);
                            return;
                        }
                        break;

                }
            }
        }

        /// <summary>
        /// Returns the next non-empty frame or null; once _Disconnected is set it instead moves the
        /// base State to Disconnected, which ends ProcessLoop's connected loop.
        /// </summary>
        internal override byte[] TryGetMessage()
        {
            byte[] receiveMsg = null;
            if (_Disconnected)
            {
                FireStateChanged(ConnectionState.Disconnected);
                return null;
            }

            lock (this)
            {
                if (m_ReceiveQueue != null)
                {
                    while ((m_ReceiveQueue.Count > 0) && (m_ReceiveQueue.Peek() == null))
                        m_ReceiveQueue.Dequeue();
                    if (m_ReceiveQueue.Count > 0)
                    {
                        receiveMsg = m_ReceiveQueue.Dequeue();
                        if ((receiveMsg != null) && (receiveMsg.Length == 0))
                            receiveMsg = null;
                    }
                }
            }

            return receiveMsg;
        }

        internal override bool TrySendMessage(byte[] data)
        {
            // Outside handshake and connected states the data is dropped but reported as sent, so
            // ProcessLoop removes it from the send queue.
            if (_BLEConnector == null || (_BLEConnectState != BLEConnectStateEnum.HANDSHAKE  && _BLEConnectState != BLEConnectStateEnum.CONNECTED))
                return true;

            byte messageIndex = 0;
            int startDataIndex = 0;

            // E.g. 40 bytes go out as frames of 15 (index 0 with CONTINUOUS), 15 (index 1 with
            // CONTINUOUS) and 10 (index 2 with LAST), while 10 bytes go as one frame of index 0
            // with SINGLE.
            while ((data.Length - startDataIndex) > 0)
            {
                int dataSize = (data.Length - startDataIndex);
                byte msgType = messageIndex;

                if(dataSize > MAX_PAYLOAD)
                {
                    dataSize = MAX_PAYLOAD;
                    msgType |= BLEConnectorBase.CONTINUOUS_FRAME_ID;
                }
                else
                {
                    msgType |= (messageIndex == 0) ? BLEConnectorBase.SINGLE_FRAME_ID : BLEConnectorBase.LAST_FRAME_ID;
                }

                // Header is three marker bytes, the payload length and the type byte, followed by
                // the payload.
                byte[] tmpData = new byte[dataSize + 5];

                tmpData[0] = 0x4D;  // M
                tmpData[1] = 0x44;  // D
                tmpData[2] = 0x47;  // G
                tmpData[3] = (byte)dataSize;
                tmpData[4] = msgType;

                if (CorruptMessage)
                    tmpData[1] ^= 0x04;  // Corrupt 'D' - send a '@' instead (0x44 xor 0x04)

                Array.Copy(data, startDataIndex, tmpData, 5, dataSize);
                startDataIndex += dataSize;

                // Every frame after the first is preceded by a 100 ms pause.
                if (messageIndex++ > 0)
                    Thread.Sleep(100);

                _BLEConnector.Write(tmpData);
            }

            return true;
        }

        internal override void PauseConnection(bool pause)
        {
            // Pause and resume are sent only over a connected link, through the base send queue.
            if (State == ConnectionState.Connected)
            {
                BLEDeviceMessage m = new BLEDeviceMessage();
                m.Setting = (pause ? BLEDeviceMessage.SettingEnum.Pause : BLEDeviceMessage.SettingEnum.Resume);
                SendMessage(m);
            }
        }

        /// <summary>
        /// Returning to SEARCH_IQVITALS keeps the current connector, so the next TryConnect rescans
        /// without searching for a connector again.
        /// </summary>
        internal override void TryDisconnect()
        {
            if (State == ConnectionState.Connected || BLEConnectState == BLEConnectStateEnum.SEARCH_IQVITALS || BLEConnectState == BLEConnectStateEnum.HANDSHAKE)
            {
                lock (this)
                {
                    if (m_ReceiveQueue != null)
                        m_ReceiveQueue.Clear();
                    if (m_SendQueue != null)
                        m_SendQueue.Clear();
                }

                if (_BLEConnector != null)
                    _BLEConnector.Disconnect();

                BLEConnectState = BLEConnectStateEnum.SEARCH_IQVITALS;
            }
        }

        /// <summary>
        /// The first connector whose FindDevice succeeds becomes current and gets the message and
        /// state handlers attached.
        /// </summary>
        private bool SearchForBLEDevice()
        {
            foreach (BLEConnectorBase bleConnector in _BLEConnectors)
            {
                if (bleConnector.FindDevice())
                {
                    _BLEConnector = bleConnector;
                    // A search after the dongle was lost finds the same connector: subscribe once.
                    _BLEConnector.MessageReceived -= BLEConnector_MessageReceived;
                    _BLEConnector.StateChanged -= BLEConnector_StateChanged;
                    _BLEConnector.MessageReceived += BLEConnector_MessageReceived;
                    _BLEConnector.StateChanged += BLEConnector_StateChanged;
                    return true;
                }
            }
            return false;
        }

        private bool SetScanParameters()
        {
            if (_BLEConnector != null)
                return _BLEConnector.SetScanParameters();
            return false;
        }

        /// <summary>
        /// Succeeds only when the scan finds exactly one device; more than one reports
        /// TooManyDevices once, while zero or one clears the error and reports None each time.
        /// </summary>
        private bool FindIQvitalsDevice()
        {
            bool returnValue = false;
            if (_BLEConnector != null)
            {
                int count = _BLEConnector.ScanForIQvitalsDevices();
                _LastScanTime = DateTime.Now;
                returnValue = (count == 1);

                if (count > 1)
                {
                    if (!_ScanErrorState)
                    {
                        _ScanErrorState = true;
                        FireReportError(ConnectingError.TooManyDevices);
                    }
                }
                else
                {
                    _ScanErrorState = false;
                    FireReportError(ConnectingError.None);
                }
            }
            else
            {
                FireReportError(ConnectingError.None);
            }

            return returnValue;
        }

        /// <summary>
        /// Waits until 500 ms have passed since the last scan, checking State every 100 ms, and
        /// then scans; any device found while connected is reported as TooManyDevices and the link
        /// is dropped, otherwise the method queues its own next run.
        /// </summary>
        private void LaunchConnectedScan()
        {
            lock (this)
            {
                if (_Scanning == true)
                    return;
                _Scanning = true;
            }

            // Checks every 100 ms during the wait so a lost link ends the watchdog quickly.
            while ((DateTime.Now - _LastScanTime).TotalMilliseconds < 500)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (State != ConnectionState.Connected)
                    {
                        lock (this)
                        {
                            _Scanning = false;
                        }
                        return;
                    }
                    Thread.Sleep(100);
                }
            }

            if (State != ConnectionState.Connected)
            {
                lock (this)
                {
                    _Scanning = false;
                }
                return;
            }

            if (_BLEConnector != null)
            {
                int count = _BLEConnector.ScanForIQvitalsDevices();
                if (count > 0 && State == ConnectionState.Connected)
                {
                    lock (this)
                    {
                        _Scanning = false;
                        if (m_ReceiveQueue != null)
                            m_ReceiveQueue.Clear();
                        if (m_SendQueue != null)
                            m_SendQueue.Clear();
                        // Writes the field directly, so no connecting-state notification is raised
                        // for this change.
                        _BLEConnectState = BLEConnectStateEnum.SEARCH_IQVITALS;
                    }
                    FireReportError(ConnectingError.TooManyDevices);
                    _BLEConnector.Disconnect();
                    return;
                }

            }

            if (State != ConnectionState.Connected)
            {
                _Scanning = false;
                return;
            }

            lock (this)
            {
                _Scanning = false;
            }

            // A new task runs the next round, so the watchdog repeats for as long as the link
            // stays connected.
            Task.Run(() =>
            {
                LaunchConnectedScan();
            });
        }

        private bool BLEConnect()
        {
            bool returnValue = false;
            if (_BLEConnector != null)
                returnValue = _BLEConnector.Connect();
            return returnValue;
        }

        /// <summary>
        /// Sends 0x5E 0x01 and waits for the same two bytes back, using two 500 ms windows with a
        /// resend after each; if neither window gets the echo it resets the connector and the state
        /// machine to NOT_STARTED.
        /// </summary>
        private bool IQvitalsHandshake()
        {
            if (NoHandshake)
                return true;

            byte[] data = { 0x5E, 0x01 };
            timeLastRequestSent = DateTime.Now;
            TrySendMessage(data);

            int count = 0;
            while (count++ < 2)
            {
                if (BLEConnectState == BLEConnectStateEnum.CONNECTED)
                    break;

                TimeSpan timeForResponse = new TimeSpan(DateTime.Now.Ticks - timeLastRequestSent.Ticks);
                while (timeForResponse.TotalMilliseconds < 500)
                {
                    Thread.Sleep(10);
                    // The queue is read directly here because ProcessLoop is still inside
                    // TryConnect and is not draining it.
                    byte[] receiveMsg = TryGetMessage();
                    if (receiveMsg != null)
                    {
                        if (receiveMsg.Length == 2) {
                            if (receiveMsg[0] == 0x5E && receiveMsg[1] == 0x01)
                                return true;
                        }
                    }
                    timeForResponse = new TimeSpan(DateTime.Now.Ticks - timeLastRequestSent.Ticks);
                }

                timeLastRequestSent = DateTime.Now;
                TrySendMessage(data);
            }

            _BLEConnector.Reset();

            BLEConnectState = BLEConnectStateEnum.NOT_STARTED;
            return false;

        }

        /// <summary>
        /// DISCONNECTED returns to scanning with the same connector, NOTFOUND restarts the whole
        /// search; both clear the queues, set _Disconnected and wake m_Event, while CONNECTED is
        /// ignored.
        /// </summary>
        void BLEConnector_StateChanged(BLEConnectorBase.BLEConnectorStateEnum state)
        {
            switch (state)
            {
                case BLEConnectorBase.BLEConnectorStateEnum.CONNECTED:
                    break;
                case BLEConnectorBase.BLEConnectorStateEnum.DISCONNECTED:
                    lock (this)
                    {
                        if (m_ReceiveQueue != null)
                            m_ReceiveQueue.Clear();
                        if (m_SendQueue != null)
                            m_SendQueue.Clear();
                    }
                    BLEConnectState = BLEConnectStateEnum.SEARCH_IQVITALS;
                    _Disconnected = true;
                    m_Event.Set();
                    break;
                case BLEConnectorBase.BLEConnectorStateEnum.NOTFOUND:
                    lock (this)
                    {
                        if (m_ReceiveQueue != null)
                            m_ReceiveQueue.Clear();
                        if (m_SendQueue != null)
                            m_SendQueue.Clear();
                    }
                    BLEConnectState = BLEConnectStateEnum.NOT_STARTED;
                    _Disconnected = true;
                    m_Event.Set();
                    break;
            }
        }

        /// <summary>
        /// Empty frames are dropped so the queue holds only data.
        /// </summary>
        void BLEConnector_MessageReceived(byte[] msg)
        {
            lock (this)
            {
                if (m_ReceiveQueue != null)
                    if (msg.Length != 0)
                        m_ReceiveQueue.Enqueue(msg);
                _Event.Set();

            }
        }
    }
}
