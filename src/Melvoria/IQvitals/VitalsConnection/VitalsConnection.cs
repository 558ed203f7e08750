/*
 * Keeps a single active link to a vitals device out of several candidate channels, and passes that
 * link's messages and state changes on to the host. Connect builds the candidate list once: a demo
 * channel only, or USB and BLE plus a virtual-channel link when the remote-session type can be
 * found. It subscribes to each candidate's events and starts every idle one.
 * connection_StateChanged then decides which candidate becomes _Connection, terminates the rest,
 * and restarts all candidates in the background after the active one drops. State reaches
 * subscribers through fireStateChanged, and traffic is optionally written to files by a logger
 * shared across instances.
 */
using System;
using System.Management;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.IO;
using HidSharp;
using System.Reflection;

namespace Melvoria.IQvitals.VitalsConnection
{
    /// <summary>
    /// The VitalsConnection object - set the Connection function and the VitalsConnection will 
    /// look for the various types of connections - usb, bluetooth(BLE) or Phidgetbody
    /// </summary>
    public class VitalsConnection
    {
        public static bool WithSPRINT = false;

        /// <summary>
        /// message loggeing class
        /// </summary>
        public class MessageLogger
        {
            /// <summary>
            /// Written only inside a lock on the logger, so Log never sees the flag half-changed.
            /// </summary>
            private bool _LoggingOn = false;
            private string _logfilename = null;

            /// <summary>
            /// Only the switch from off to on builds a new file name, so each enable writes to a
            /// new file. Switching off keeps the old name, which ForceLog then reuses.
            /// </summary>
            public bool LoggingOn
            { 
                set
                {
                    lock (this)
                    {
                        if (_LoggingOn != value)
                        {
                            _LoggingOn = value;
                            if (value)
                            {
                                // CodeBase is a file URI. After GetDirectoryName its prefix reads
                                // file:\, and the next line strips that prefix to leave a plain
                                // folder path.
                                _logfilename = Path.GetDirectoryName(
                                       Assembly.GetExecutingAssembly().GetName().CodeBase);
                                _logfilename = _logfilename.Replace(@"file:\", "") + @"\msglogs";
                                if (!Directory.Exists(_logfilename))
                                    Directory.CreateDirectory(_logfilename);
                                // The name comes from the current time, so enabling logging again
                                // within the same second gives the same file name and appends to
                                // that file.
                                _logfilename += @"\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".log";
                            }
                        }
                    }
                }
                get { return _LoggingOn;  } 
            }
            
            /// <summary>
            /// AppendAllLines opens and closes the file on every call. The lock keeps two threads
            /// from writing at once and keeps LoggingOn from swapping the file name mid-write.
            /// </summary>
            public void Log(bool sent, byte[] msg)
            {
                lock (this)
                {
                    if (_LoggingOn)
                        System.IO.File.AppendAllLines(_logfilename, new List<string> { msgstr(sent, msg) });
                }
            }

            /// <summary>
            /// Writes whether or not logging is on, and prints every byte as hex, including the
            /// first.
            /// </summary>
            public void ForceLog(bool sent, byte[] msg)
            {
                if (_logfilename == null)
                {
                    // Switching on and straight off is done only for its side effect: it creates
                    // the log folder and sets _logfilename, and leaves normal logging disabled.
                    LoggingOn = true;
                    LoggingOn = false;
                }
                System.IO.File.AppendAllLines(_logfilename, new List<string> { msgstr(sent, msg, true) });
            }


            /// <summary>
            /// Each line is the time, a direction marker (&gt; sent, &lt; received), then the
            /// bytes. For example {0x41, 0x01, 0xFF} gives "time &gt; A 01 FF" normally, and "time
            /// &gt; 41 01 FF" with allhex.
            /// </summary>
            private string msgstr(bool sent, byte[] msg, bool allhex = false)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(System.DateTime.Now.ToLongTimeString());
                sb.Append(sent ? " > " : " < ");
                // In text mode the first byte is shown as a character, as a readable command code;
                // every later byte goes out as two-digit hex.
                bool first = !allhex;
                foreach (byte c in msg)
                {
                    if (first)
                    { 
                        sb.Append((char)msg[0]);
                        first = false;
                    }
                    else
                        sb.AppendFormat(" {0:X2}", c);
                }
                return sb.ToString();
            }
           
        }

        /// <summary>
        /// Static, so it is shared by every instance, and each new VitalsConnection replaces it
        /// with a fresh logger whose logging is off.
        /// </summary>
        private static MessageLogger _MsgLogger;

        /// <summary>
        /// Copy of VitalsConnection.Connection.Logger.Log delegate
        /// </summary>
        public Melvoria.IQvitals.Zone.Connection.Logger.LoggerFunc Log 
        { 
            set
            {
                // Sets a static logger, so the last value assigned from any instance applies to
                // all of them.
                Melvoria.IQvitals.Zone.Connection.Logger.TheLogger = value;
            }
        }

        /// <summary>
        /// A two part event when the connection is successful (or lost):
        /// Required argument:(to UI handler):
        ///     which : the UsbConnection or BluetoothConnection object
        /// message: either: "Not Connected", "Connecting", or "Connected"
        /// </summary>
        public event StateChange StateChanged = null;

        /// <summary>
        /// A two part event when a message is received from the body
        /// Required argument:(to UI handler):
        ///     incoming data data: byte array
        /// </summary>
        public event MessageReceived MessageReceived = null;

        public event ConnectingStateChange ConnectionStatusChanged = null;

        public event ReportError ReportError = null;

        private ConnectionState _Status;
        /// <summary>
        /// Unlike fireStateChanged, the internal setter raises StateChanged even when the value is
        /// unchanged, and it takes no lock.
        /// </summary>
        public ConnectionState Status
        {
            get { return _Status; }
            internal set
            {
                _Status = value;
                if (StateChanged != null)
                    StateChanged(_Status);
            }
        }

        /// <summary>
        /// gets or sets a flag to corrupt messages sent from the body
        /// </summary>
        public bool CorruptMessage
        { 
            // With no active link the getter returns false and the setter does nothing, so a value
            // set before connecting is not carried over to the link.
            get { return (_Connection != null) ? _Connection.CorruptMessage : false;} 
            set { if (_Connection != null) _Connection.CorruptMessage = value; } 
        }

        public bool NoHandshake { get; set; }
        /// <summary>
        /// Returns:
        ///   "usb" for usb connection
        ///  "bluetooth";" for bluetooth connection
        ///  "Serial" for serial poit
        ///  "phidgetbt" for phidget bluetooth
        ///  anything else is invalid
        /// </summary>
        public string ConnectionType
        {
            // Empty unless the active link is actually Connected. A link still held in _Connection
            // while it reconnects therefore reports no type.
            get { return ((_Connection != null) && (_Connection.State == ConnectionState.Connected)) ? _Connection.Name : ""; }
        }

        /// <summary>
        /// Returns the ConnectionBase object for this known connection
        /// To see if any connection found, compare ConnectionType with the empty string
        /// </summary>
        public ConnectionBase Connection { get { return _Connection; } }

        /// <summary>
        /// Updated only when Connect builds the candidate list in non-client, non-demo mode;
        /// otherwise it keeps its last value.
        /// </summary>
        private VCConnection.VirtualConnectionType _VCType = VCConnection.VirtualConnectionType.NotSet;
        /// <summary>
        /// gets the virtual channel type for the connection - only valid when (and after) ConnectionType == "VC"
        /// </summary>
        public VCConnection.VirtualConnectionType VirtualChannelType { get { return _VCType; } set { _VCType = value; } }

        /// <summary>
        /// A list of the connection types
        /// </summary>
        public List<ConnectionBase> Connections { get { return _ConnectionsList; } }
        /// <summary>
        /// indicator to connect to the mockup server
        /// </summary>
        public bool ConnectToDemo { get; set; }

        private bool _IsClient = false;
        /// <summary>
        /// returns true/sets if the host component is started in client mode
        /// </summary>
        public bool IsClient { get { return _IsClient; } set { _IsClient = value; } }

        /// <summary>
        /// Works through the static logger, so it reflects whichever instance created that logger
        /// most recently.
        /// </summary>
        public bool Logging { get { return MsgLogger.LoggingOn; } set { MsgLogger.LoggingOn = value; } }

        /// <summary>
        /// Returns the message logger object
        /// </summary>
        public static MessageLogger MsgLogger { get { return _MsgLogger; } }
        
        /// <summary>
        /// constructor
        /// </summary>
        public VitalsConnection()
        {
            _Connection = null;
            _Disconnecting = false;
            _Status = ConnectionState.Disconnected;
            ConnectToDemo = false;
            _IsClient = false;
            // Every new instance replaces the shared static logger, so logging that another
            // instance turned on is dropped.
            _MsgLogger = new MessageLogger();
            _ConnectionsList = new List<ConnectionBase>();
        }

        ~VitalsConnection()
        {
        }

        /// <summary>
        /// Makes a connection, returns without waiting in any case
        /// Calls back via the StateChanged event passing the following status:
        ///  ConnectionStatus.CONN_UNKNOWN
        ///  ConnectionStatus.CONN_CONNNECTED
        ///  ConnectionStatus.CONN_NOT_CONNECTED
        /// and a usbconnection or bluetoothconnection object.
        /// </summary>
        public void Connect()
        {
            // A call while connecting or connected only repeats the current state to subscribers;
            // it changes nothing and starts no attempt.
            if (Status != ConnectionState.Disconnected)
            {
                if (StateChanged != null)
                    StateChanged(Status);
                return;
            }
            // Clears the flag that Terminate set, so that state events from the candidates are
            // handled again.
            _Disconnecting = false;
            fireStateChanged(ConnectionState.Connecting);

            // The same list lock is taken by the state handler and the reconnect task, so a
            // reconnect cannot start candidates while this call is still building or starting
            // them.
            lock (_ConnectionsList)
            {
                // The candidates are built and subscribed only once per instance. Later calls
                // reuse them, so changing ConnectToDemo or IsClient after the first Connect has no
                // effect.
                if (_ConnectionsList.Count == 0)
                {
                    ConnectionBase cb = null;
                    if (ConnectToDemo)
                    {
                        cb = new DemoConnection();
                        _ConnectionsList.Add(cb);
                    }
                    else
                    {
                        cb = new UsbConnection();
                        _ConnectionsList.Add(cb);
                        cb = new BLEConnection();
                        _ConnectionsList.Add(cb);
                        // In client mode no virtual-channel candidate is made, and _VCType is left
                        // as it was.
                        if (!_IsClient)
                        {
                            // An explicit setting in the environment or registry takes priority;
                            // session detection through GetVCType is tried only when neither gives
                            // an accepted value.
                            string envtype = getEnvType;
                            _VCType = VCConnection.VirtualConnectionType.NotSet;
                            switch (envtype)
                            {
                                case "RDP":
                                    _VCType = VCConnection.VirtualConnectionType.RDP;
                                    break;
                                case "CITRIX":
                                    _VCType = VCConnection.VirtualConnectionType.Citrix;
                                    break;
                                case "VMWARE":
                                    _VCType = VCConnection.VirtualConnectionType.VDI;
                                    break;
                            }
                            if (_VCType == VCConnection.VirtualConnectionType.NotSet)
                            {
                                _VCType = GetVCType();
                            }
                            if (_VCType != VCConnection.VirtualConnectionType.NotSet)
                            {
                                cb = new VCConnection(_VCType);
                                _ConnectionsList.Add(cb);
                            }
                        }
                    }
                    // Handlers are attached only here, right after creation, so each candidate's
                    // events reach this object once.
                    foreach (ConnectionBase connection in _ConnectionsList)
                    {
                        if (connection.State == ConnectionState.Disconnected)
                        {
                            connection.StateChanged += new ConnectionStateChange(connection_StateChanged);
                            connection.MessageReceived += new MessageReceived(connection_MessageReceived);
                            connection.ConnectingStateChanged += new ConnectingStateChange(connection_ConnectingStateChanged);
                            connection.ReportErrorEvent += new ReportError(error_handler);
                        }
                    }
                }

                // List order is also the order of priority among candidates; see the Connected
                // branch of connection_StateChanged.
                foreach (ConnectionBase connection in _ConnectionsList)
                {
                    if (connection.State == ConnectionState.Disconnected)
                    {
                        // NoHandshake is copied on every start, so a change made between calls
                        // takes effect at the next Connect.
                        connection.NoHandshake = NoHandshake;
                        connection.Connect();
                    }
                }
            }
        }

#pragma warning disable 0618, 0612
        /// <summary>
        /// Reads the environment variable first, then the ThinClientType value under HKLM. The
        /// result is "" or one of the three accepted names in upper case; for example, "rdp" gives
        /// "RDP".
        /// </summary>
        private string getEnvType
        {
            get
            {
                string envtype = "";
                try
                {
                    string[] envoptions = new string[] { "RDP", "CITRIX", "VMWARE" };
                    // An unset variable or an unaccepted value falls through to the registry
                    // lookup.
                    envtype = Environment.GetEnvironmentVariable("MELVORIA_THINCLIENT");
                    if ((envtype == null) || (!envoptions.Contains(envtype.ToUpper())))
                    {
                        string thincli = "ThinClientType";
                        RegistryKey rkey;
                        // Opens the registry view that matches the OS bitness, so a 32-bit process
                        // on 64-bit Windows still reads the 64-bit hive rather than the redirected
                        // one.
                        if (Environment.Is64BitOperatingSystem)
                            rkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        else
                            rkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                        RegistryKey rmk = rkey.OpenSubKey(@"SOFTWARE\Melvoria\ThinClient");
                        if (rmk != null)
                        {
                            // The registry value is only used if it is one of the accepted names;
                            // anything else becomes "". Any exception also yields "".
                            object objectValue = rmk.GetValue(thincli, "");
                            if (objectValue != null)
                            {
                                envtype = objectValue.ToString();
                                if (!envoptions.Contains(envtype.ToUpper())) envtype = "";
                            }
                            rmk.Close();
                        }
                        rkey.Close();
                    }
                }
                catch
                {
                    envtype = "";
                }
                return (envtype == null) ? "" : envtype.ToUpper();
            }
        }

        /// <summary>
        /// Uses the first three letters of SessionName, upper-cased. For example, "RDP-Tcp#2" gives
        /// "RDP" and "Console" gives "CON", which leaves NotSet; an unmatched prefix also stays
        /// NotSet.
        /// </summary>
        private VCConnection.VirtualConnectionType GetVCType()
        {
            VCConnection.VirtualConnectionType vcType = VCConnection.VirtualConnectionType.NotSet;
            try
            {
                string sessionName = (Environment.GetEnvironmentVariable("SessionName") ?? "").ToUpper();

                // Names of two characters or fewer are compared whole, so they match no case.
                if (sessionName.Length > 2)
                {
                    sessionName = sessionName.Substring(0, 3);
                }
                switch (sessionName)
                {
                    case "ICA":
                        vcType = VCConnection.VirtualConnectionType.Citrix;
                        break;
                    case "RDP":
                        vcType = VCConnection.VirtualConnectionType.RDP;
                        break;
                    // The VDI environments will be ICA and RDP connection types and not CONNECT connection types
                    case "CON":
                        vcType = VCConnection.VirtualConnectionType.NotSet;
                        break;
                }
                // The bridge is asked only when the session name gave no type. It first checks for
                // a view session, then picks RDP or VDI.
                if ((vcType == VCConnection.VirtualConnectionType.NotSet) && (RdpVCBridge.VDP_IsViewSession(-1)))
                {
                    if (RdpVCBridge.VDP_IsRDPSession(-1))
                    {
                        vcType = VCConnection.VirtualConnectionType.RDP;
                    }
                    else
                    {
                        vcType = VCConnection.VirtualConnectionType.VDI;
                    }
                }
            }
            catch
            {
                // Any failure in the lookup or in the bridge calls leaves no virtual-channel
                // candidate.
                vcType = VCConnection.VirtualConnectionType.NotSet;
            }
            return vcType;
        }
#pragma warning restore 0618, 0612


        /// <summary>
        /// Raised on a thread-pool task, so the caller's thread is never blocked; a Windows Forms
        /// handler must marshal to the UI thread itself. Events raised in quick succession may
        /// arrive out of order.
        /// </summary>
        private void connection_ConnectingStateChanged(ConnectionBase which, string state)
        {
            Task.Run(() =>
            {
                if (ConnectionStatusChanged != null)
                    ConnectionStatusChanged(which, state);
            });
        }

        /// <summary>
        /// Terminate any connection attempt in progress
        /// </summary>
        public void Terminate()
        {
            // Sets _Disconnecting before stopping the candidates, so the Disconnected events they
            // raise are ignored and no reconnect is scheduled.
            lock (this)
            {
                _Disconnecting = true;
                foreach (ConnectionBase connection in _ConnectionsList)
                {
                    if (connection.State != ConnectionState.Disconnected)
                        connection.Terminate();
                }
            }
            // Goes through fireStateChanged, so subscribers hear Disconnected only if the state
            // was something else.
            if (_Status != ConnectionState.Disconnected)
                fireStateChanged(ConnectionState.Disconnected);
        }

        /// <summary>
        /// Send a message to the body
        /// </summary>
        /// <param name="msg">the message</param>
        public void SendMessage(byte[] msg)
        {
            // Messages are dropped silently unless a link is active and Connected; only messages
            // handed to the link are logged as sent.
            if ((_Connection != null) && (_Connection.State == ConnectionState.Connected))
            {
                _Connection.SendMessage(msg);
                _MsgLogger.Log(true, msg);
            }
        }

        /// <summary>
        /// Flush the send queue of any messages not sent
        /// </summary>
        /// <param name="wait">true forces a wait until empty queue even if a thread does otherwise lock progress, or until the link drops</param>
        public void FlushSendQueue(bool wait = false)
        {
            if ((_Connection != null) && (_Connection.State == ConnectionState.Connected))
                _Connection.FlushSendQueue(wait);
        }

        /// <summary>
        /// send a special purpose command such as _ cc0006_ii01 for Ignore
        /// </summary>
        /// <param name="Cmd">command string</param>
        public void Command(string Cmd)
        {
            // Unlike SendMessage, this only needs an active link and does not check that it is
            // Connected.
            if (_Connection != null)
                _Connection.Command(Cmd);
        }

        /// <summary>
        /// Pause the connection such that there are no receive events
        /// This leaves the connection open for quick restart
        /// </summary>
        /// <param name="pause">true to pause, fasle to restart</param>
        public void Pause(bool pause)
        {
            // Ignored when there is no connected link, so a pause requested while connecting is
            // not remembered.
            if ((_Connection != null ) && (_Connection.State == ConnectionState.Connected))
            {
                _Connection.PauseConnection(pause);
            }
        }

        private void connection_StateChanged(ConnectionBase which, ConnectionState status)
        {
            // After Terminate, every candidate event is ignored until Connect runs again.
            if (_Disconnecting)
                return;
            if (status == ConnectionState.Disconnected)
            {
                // A Disconnected event from a candidate that is not the active one is ignored.
                if (which == _Connection)
                {
                    // Cleared before the candidates are stopped, so a Connected event raised
                    // during the restart is treated as a new choice rather than the old link.
                    _Connection = null;
                    lock (_ConnectionsList)
                    {
                        foreach (ConnectionBase connection in _ConnectionsList)
                            connection.Terminate();
                    }
                    // Reconnection runs off the event thread after a 500 ms pause. It checks
                    // _Disconnecting after the pause, so a Terminate called before then cancels
                    // the restart.
                    Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(500);
                        if (_Disconnecting)
                            return;
                        fireStateChanged(ConnectionState.Connecting);
                        lock (_ConnectionsList)
                        {
                            foreach (ConnectionBase connection in _ConnectionsList)
                            {
                                if (connection.State == ConnectionState.Disconnected)
                                    connection.Connect();    // sets status= Connecting doesn't send StateChanged handler
                            }
                        }
                    });
                }
            }

            // First one to Connect becomes the connected one
            //   and the rest get terminated (except ones looking at rdp or citrix)
            // Any that were connected before may already be disconnected (is spinning another connection together)
            // Remember: a Connected event does not preceed a Connecting one
            // From a Disconnected event another connection may attempt to connect
            //    and thus another StateChanged event may happen while the channel has closed
            // Note _Connection object is only returned in any StateChanged event
            else if (status == ConnectionState.Connected)
            {
                // The list is scanned in its build order, and whichever of _Connection or which
                // comes first wins. For example, if BLE is active and USB, which is earlier in the
                // list, connects, USB replaces BLE; if BLE connects while USB is active, nothing
                // changes.
                lock (_ConnectionsList)
                {
                    foreach (ConnectionBase candidate in _ConnectionsList)
                    {
                        if (candidate == _Connection)
                        {
                            // break here if already have connection since this may be:
                            // 1. Connected after losing channel or timing out (which terminates connection)
                            // 2. BluetoothConnection for example trying to connect:
                            //    BluetoothConnection calls Connect() trying to connect, 
                            //    but hasn't taken too long to give a Disconnected message
                            break;
                        }
                        if (candidate == which)
                        {
                            ConnectionBase previous = _Connection;
                            // The replaced link is stopped on its own task, so its Disconnected
                            // event cannot re-enter this handler while the list lock is held.
                            if (previous != null)
                                Task.Run(() => { previous.Terminate(); });
                            _Connection = which;
                            fireStateChanged(status);
                            break;
                        }
                    }
                    // Every candidate other than the chosen one is stopped, each on its own task,
                    // whether or not the chosen one changed.
                    foreach (ConnectionBase connection in _ConnectionsList)
                    {
                        if (connection != _Connection)
                            Task.Run(() => { connection.Terminate(); });
                    }
                }
            }
            else if (status == ConnectionState.Connecting)
            {
                // When the active link drops back to Connecting, subscribers hear Connecting and
                // the link is released, so the next candidate to connect can take over.
                if (which == _Connection)
                {
                    fireStateChanged(status);
                    _Connection = null;
                }
            }
        }

        /// <summary>
        /// Received messages are logged before they are forwarded and reach subscribers on the
        /// candidate's thread. They are forwarded from any candidate that raises them, active or
        /// not.
        /// </summary>
        private void connection_MessageReceived(byte[] msg)
        {
            _MsgLogger.Log(false, msg);
            if (this.MessageReceived != null)
                this.MessageReceived(msg);
        }

        /// <summary>
        /// Adds the semaphore for safe messaging status conveyance
        /// Avoids CONNECTED connected message when actually disconnected
        ///
        /// Added disconnecting flag so that state changes don't happen 
        /// after disconnect seen
        private void fireStateChanged(ConnectionState status)
        {
            // The compare-and-set is done under a lock, so two threads reporting the same state
            // produce one event. The handler is invoked outside the lock, so it may call back into
            // this object without deadlocking.
            bool doInvoke = false;
            lock (this)
            {
                if (status != _Status)
                {
                    _Status = status;
                    doInvoke = true;
                }
            }
            if (doInvoke && (StateChanged != null))
                StateChanged(status);
        }

        private void error_handler(ConnectingError err)
        {
            // Errors are passed on through a thread-pool task, so a slow or throwing handler
            // cannot stall the candidate that reported the error.
            if (ReportError != null)
                Task.Run(() =>
                {
                    ReportError(err);
                });
        }

        /// <summary>
        /// holds one of the possible active connections
        /// </summary>
        private ConnectionBase _Connection;

        /// <summary>
        /// List of connections
        /// </summary>
        private List<ConnectionBase> _ConnectionsList;

        /// <summary>
        /// Indicator of being disconnecting to avoid state changes sent to immediate reconnect
        /// </summary>
        private bool _Disconnecting = false;
    }
}
