/*
 * Carries IQ-Path messages over a remote-session virtual channel, using the WtsApi32, WfApi or
 * RdpVCBridge calls picked by the VirtualConnectionType given to the constructor. TryConnect opens
 * the channel and sends a 4-byte out-of-band 'C' message. Once the far side answers 'C' with a
 * device type, it starts a background CheckMessage task and reports Connected. CheckMessage
 * handles out-of-band 'D', 'R' and 'E' messages and queues everything else for TryGetMessage,
 * while TrySendMessage writes directly. Open, read, write and close all hold lock(this), so
 * channel calls never overlap; the receive queue is locked separately.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Melvoria.IQvitals.VitalsConnection
{
    public class VCConnection : ConnectionBase
    {
        /// <summary>
        /// Session id -1 is the Terminal Services value for the caller's own session, and every
        /// open call passes it.
        /// </summary>
        private const int WTS_CURRENT_SESSION = -1;

        /// <summary>
        /// Selects the native API: RDP uses WtsApi32, Citrix uses WfApi and VDI uses RdpVCBridge.
        /// NotSet matches no case, so no channel is ever opened and reads and writes return false.
        /// </summary>
        public enum VirtualConnectionType
        {
            NotSet = 0,
            RDP = 1,
            Citrix = 2,
            VDI = 3
        };

        #region Private Constants & Data Members
        /// <summary>
        /// Zero is the Terminal Services current-server handle, passed to the Citrix and VDI opens.
        /// </summary>
        private IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;
        /// <summary>
        /// Channel names per type; the RDP and VDI names are the same string.
        /// </summary>
        private string WTS_VCRDP_NAME = "VZone";
        private string WTS_VCCITRIX_NAME = "CZone";
        private string WTS_VCVDI_NAME = "VZone";

        /// <summary>
        /// Open channel handle, or IntPtr.Zero when closed; TryConnect uses Zero to decide whether
        /// to open and send 'C' again.
        /// </summary>
        private IntPtr VC_Handle = IntPtr.Zero;
        private VirtualConnectionType _VCType = VirtualConnectionType.NotSet;

        /// <summary>
        /// Set by StartRead and cleared by Disconnect or StopReading; while true, CheckMessage
        /// keeps looping and TryConnect does nothing.
        /// </summary>
        private bool _bRead = false;
        private Task _readTask = null;
        /// <summary>
        /// Filled by CheckMessage and drained by TryGetMessage, both locking on the queue itself.
        /// </summary>
        private Queue<byte[]> _ReceiveQueue = null;

        /// <summary>
        /// Null until a 'C' reply arrives, then "USB" or "BLE" from its device-type byte.
        /// </summary>
        private String _Name;

        /// <summary> The connecting steps, numbered as UsbConnection's ConnectingStates list. </summary>
        private new enum ConnectingState { Start, Scanning, WaitingForDevice, Connect, Error }
        #endregion

        #region Public Methods
        public override string Name { get { return _Name; } }
        #endregion

        #region Internal Methods
        internal override void TryConnect()
        {
            try
            {
                // Once reading has started the connection is live, so repeated calls return at
                // once without sleeping.
                if (!_bRead)
                {
                    SetConnectingState((int)ConnectingState.Scanning, "Connecting " + _VCType);

                    // After an 'R' reset the handle stays open, so this block is skipped and the
                    // method only reads for a fresh 'C' reply.
                    if (VC_Handle == IntPtr.Zero)
                    {
                        OpenVirtualChannel();
                        if (VC_Handle == IntPtr.Zero)
                        {
                            // One retry after 200 ms; if both opens fail, the method returns with
                            // no further wait.
                            System.Threading.Thread.Sleep(200); // delay briefly...
                            OpenVirtualChannel();
                            if (VC_Handle == IntPtr.Zero)
                            {
                                return;
                            }
                        }
                        // we have a connection...
                        byte[] msg = MakeOutOfBandMsg('C');  // Send 'C'onnect message
                        // A failed 'C' write closes the handle, so the check below skips the read
                        // and the next call starts over with a new open.
                        if (!WriteMessageToIQPath(msg))
                            CloseVirtualChannel();
                        System.Threading.Thread.Sleep(10);
                    }

                    if (VC_Handle != IntPtr.Zero)
                    {
                        // Reads for up to 20 ms; null means nothing arrived or the read failed.
                        byte[] msg = ReadMessageFromIQPath();       // get response from server...
                        if (msg != null)
                        {
                            char Action = '?';
                            byte DataType = 0;
                            int size = msg.Length;
                            // Only a 4-byte message led by 0xFF counts as out-of-band; any other
                            // reply leaves Action at '?' and falls through to the 100 ms wait.
                            if (size == 4)
                            {
                                if (msg[0] == 0xff)
                                {
                                    Action = Convert.ToChar(msg[1]);
                                    DataType = msg[2]; // Melvoria.Network.DeviceConnectionType -or- Melvoria.Network.ConnectingError
                                }
                            }

                            if (Action == 'C')         // C-connect
                            {
                                // Example: the reply {0xFF, 'C', 1, 0} gives Action 'C', DataType
                                // 1 and Name "USB". DataType 2 gives "BLE", and any other type
                                // falls through to the 100 ms wait.
                                if (DataType == 1 || DataType == 2)    // UsbDevice or BleDevice
                                {
                                    // Finished with Out of Bound Message- back to IQ-Path Message
                                    _Name = DataType == 1 ? "USB" : "BLE";

                                    // StartRead sets _bRead before Connected is fired, so a later
                                    // TryConnect call is already a no-op.
                                    StartRead();
                                    FireStateChanged(ConnectionState.Connected);
                                    return;
                                }
                            }
                            else if (Action == 'E')    // E-ConnectingStatus
                            {
                                // We are going to throw it to our subscribes in case they would like to do anything different
                                FireReportError((ConnectingError)msg[2]);
                            }
                        }
                    }
                    // wait 1/10 sec then return to tryConnect; gives application thread
                    // momentary chance to grab pending command from queue
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception x)
            {
                // Zeroing the handle makes the next call reopen the channel and resend 'C'.
                VC_Handle = IntPtr.Zero;
                SetConnectingState((int)ConnectingState.Error, x.Message);
            } // no logging; just ignore any exception
        }

        /// <summary>
        /// Closes the channel without sending 'D', unlike TryDisconnect.
        /// </summary>
        internal override void ProcessThreadExit()
        {
            // Clean up the VC WTS handle
            CloseVirtualChannel();
        }

        /// <summary>
        /// Order matters here. Reading stops first, so CheckMessage no longer holds the lock
        /// through its timed reads. Then 'D' is written while the handle is still open, and only
        /// after a 20 ms pause is the channel closed.
        /// </summary>
        internal override void TryDisconnect()
        {
            // stop reading 
            Disconnect();

            // Send 'D'isconnected message...
            byte[] msg = MakeOutOfBandMsg('D');
            WriteMessageToIQPath(msg);
            System.Threading.Thread.Sleep(20);

            // Clean up the VC WTS handlez
            CloseVirtualChannel();
        }

        /// <summary>
        /// Returns the oldest queued message, or null when the queue is empty; it never touches the
        /// channel.
        /// </summary>
        internal override byte[] TryGetMessage()
        {
            byte[] data = null;
            lock (_ReceiveQueue)
            {
                if (_ReceiveQueue.Count > 0)
                    data = _ReceiveQueue.Dequeue();
            }
            return data;
        }

        /// <summary>
        /// Sends only while State is Connected; a null message or any other state returns false
        /// without writing.
        /// </summary>
        internal override bool TrySendMessage(byte[] msg)
        {
            if (msg != null)
            {
                if (this.State == ConnectionState.Connected)
                {
                    return WriteMessageToIQPath(msg);
                }
            }
            return false;
        }
        #endregion

        #region Constructor & Destructor
        /// <summary>
        /// The type is fixed for the object's lifetime; NotSet, the default, gives an object that
        /// never opens a channel.
        /// </summary>
        public VCConnection(VirtualConnectionType vctype = VirtualConnectionType.NotSet) : base()
        {
            _VCType = vctype;   // to be used later by Open, Close, Read & Write...
            _ReceiveQueue = new Queue<byte[]>();

            SetConnectingState((int)ConnectingState.Start, null);
        }

        /// <summary>
        /// The finalizer closes a still-open handle, taking lock(this) like every other channel
        /// call.
        /// </summary>
        ~VCConnection()
        {
            // close the VC WTS handle
            CloseVirtualChannel();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs on the StartRead task until _bRead turns false, either from StopReading here or
        /// from Disconnect on another thread.
        /// </summary>
        private void CheckMessage()
        {
            try
            {
                while (_bRead)
                {
                    byte[] msg = ReadMessageFromIQPath();
                    if (msg != null)
                    {
                        char Action = '?';
                        int size = msg.Length;
                        // Example: {0xFF, 'D', 0, 0} sets Action 'D'. A 4-byte message led by any
                        // other byte, or a message of any other length, keeps '?' and is queued as
                        // data.
                        if (size == 4)
                        {
                            if (msg[0] == 0xff)
                            {
                                Action = Convert.ToChar(msg[1]);
                            }
                        }

                        // A 4-byte 0xFF message with any other letter, such as 'C', also lands in
                        // default and is queued.
                        switch (Action)
                        {
                            // 'D' from the far side stops reading but leaves the handle open.
                            case 'D':
                                // we are not streaming Data; somebody raised the disconnect event; notify any subscribers
                                StopReading();
                                break;

                            // 'R' reports Connecting rather than Disconnected and leaves the
                            // handle open, so TryConnect resumes by reading for a new 'C' reply.
                            case 'R':
                                // Remote Server SDK was reset / released
                                StopReading(ConnectionState.Connecting);
                                break;

                            // Byte 2 of an 'E' message is cast straight to ConnectingError.
                            case 'E':
                                // We got a Connecting state error
                                FireReportError((ConnectingError)msg[2]);
                                break;

                            default:
                                // We are streaming the Data we want to get... lets work with it
                                lock (_ReceiveQueue)
                                {
                                    _ReceiveQueue.Enqueue(msg);
                                    // m_Event is set only after the message is in the queue.
                                    m_Event.Set();
                                }
                                break;
                        }
                    }
                    else    // a bare yield let this loop retake the lock, held through each read, before a writer got it
                        Thread.Sleep(1);
                }
            }
            // no action necessary - normal shutdown
            catch (Exception)
            {
                // Any exception ends the loop and reports Disconnected.
                StopReading();
            }
        }

        private bool WriteMessageToIQPath(byte[] msg)
        {
            bool result = false;
            try
            { result = WriteVirtualChannel(msg); }
            catch
            { result = false; }
            return result;
        }

        /// <summary>
        /// Holding lock(this) through the timed read makes writes, opens and closes wait up to the
        /// 20 ms timeout. A failed read or an exception gives null, while a successful empty read
        /// gives a zero-length array.
        /// </summary>
        private byte[] ReadMessageFromIQPath()
        {
            byte[] msg = null;
            try
            {
                lock (this)
                {
                    bool result = ReadVirtualChannel(out msg, 20);
                    if (!result)
                        msg = null;
                }
            }
            catch
            { msg = null; }
            return msg;
        }

        /// <summary>
        /// Builds the 4-byte control message; byte 2 is never set and stays 0. Example: 'D' gives
        /// {0xFF, 0x44, 0, 0}.
        /// </summary>
        private byte[] MakeOutOfBandMsg(char ConnectionType)
        {
            byte[] msg = null;
            try
            {
                // Out of band message is a 4 byte message
                // Byte[0] = 0xFF as the lead byte 
                // Byte[1] = 'C' for Connect; 'D' for Disconnect
                // Byte[2] = Device Type BleDevice/UsbDevice
                //  Byte[3] = 0x0
                msg = new byte[] { 0, 0, 0, 0 };  // Must be 4 length
                msg[0] = 0xff;
                // A char above 255 makes Convert.ToByte throw; the empty catch then returns the
                // array with only byte 0 set.
                msg[1] = Convert.ToByte(ConnectionType);
                msg[3] = Convert.ToByte('\0');
            }
            catch
            {
            }
            return msg;
        }

        /// <summary>
        /// _bRead is set before the task starts, so CheckMessage's loop condition holds on its
        /// first check; a failure to start is swallowed.
        /// </summary>
        private void StartRead()
        {
            try
            {
                // Start the read thread
                _bRead = true;
                _readTask = new Task(() =>
                {
                    CheckMessage();
                });

                _readTask.Start();
            }
            catch
            { }
        }

        /// <summary>
        /// Clears _bRead and, unless the state is already Disconnected, waits 20 ms (the same as
        /// the read timeout). It then reports Disconnected and resets the connecting state to
        /// Start.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                // Stop reading the virtual channel for messages...
                _bRead = false;
                if (State != ConnectionState.Disconnected)
                {
                    System.Threading.Thread.Sleep(20);     // Let reader thread exit

                    if (_readTask != null)
                        _readTask = null;
                    FireStateChanged(ConnectionState.Disconnected);
                    SetConnectingState((int)ConnectingState.Start);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Leaves VC_Handle unchanged for NotSet; any exception, such as a missing DLL, leaves it
        /// at IntPtr.Zero.
        /// </summary>
        private void OpenVirtualChannel()
        {
            lock (this)
            {
                try
                {
                    // Older Interface still supported- uses Microsoft Wtsapi32; but now dispatchers between RDP / Citrix / VDI are available
                    switch (_VCType)
                    {
                        case VirtualConnectionType.RDP:
                            // Work around to new Windows RDP 10 support
                            VC_Handle = WtsApi32.WTSVirtualChannelOpenEx(WTS_CURRENT_SESSION, WTS_VCRDP_NAME, 0);  // Return LastError is 0x5 (wrong credentials- need this to work so say 0x5)
                            break;

                        case VirtualConnectionType.Citrix:
                            VC_Handle = WfApi.WFVirtualChannelOpen(WTS_CURRENT_SERVER_HANDLE, WTS_CURRENT_SESSION, WTS_VCCITRIX_NAME);
                            break;

                        case VirtualConnectionType.VDI:
                            VC_Handle = RdpVCBridge.VDP_VirtualChannelOpen(WTS_CURRENT_SERVER_HANDLE, WTS_CURRENT_SESSION, WTS_VCVDI_NAME);
                            break;
                    }
                }
                catch
                {
                    VC_Handle = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Purges pending input and output before closing, then zeroes the handle. An exception
        /// also zeroes the handle, so a second call is a no-op.
        /// </summary>
        private void CloseVirtualChannel()
        {
            lock (this)
            {
                try
                {
                    lock (this)
                    {
                        if (VC_Handle != IntPtr.Zero)
                        {
                            // Close the virtual channel WTS handle
                            switch (_VCType)
                            {
                                case VirtualConnectionType.RDP:
                                    WtsApi32.WTSVirtualChannelPurgeInput(VC_Handle);
                                    WtsApi32.WTSVirtualChannelPurgeOutput(VC_Handle);
                                    WtsApi32.WTSVirtualChannelClose(VC_Handle);
                                    break;

                                case VirtualConnectionType.Citrix:
                                    WfApi.WFVirtualChannelPurgeInput(VC_Handle);
                                    WfApi.WFVirtualChannelPurgeOutput(VC_Handle);
                                    WfApi.WFVirtualChannelClose(VC_Handle);
                                    break;

                                case VirtualConnectionType.VDI:
                                    RdpVCBridge.VDP_VirtualChannelPurgeInput(VC_Handle);
                                    RdpVCBridge.VDP_VirtualChannelPurgeOutput(VC_Handle);
                                    RdpVCBridge.VDP_VirtualChannelClose(VC_Handle);
                                    break;

                            }
                            VC_Handle = IntPtr.Zero;
                        }
                    }
                }
                catch
                {
                    VC_Handle = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Reads into a fresh 1600-byte buffer and, on success, trims it to the bytes read, so a
        /// 4-byte control reply comes back as a 4-element array. NotSet leaves result false.
        /// </summary>
        private bool ReadVirtualChannel(out byte[] readMsg, UInt32 milSeconds = 20)
        {
            // 1600 is a enough buffer size to handle BleDevice
            UInt32 BufferSize = 1600;

            readMsg = new byte[BufferSize];
            UInt32 BytesRead = 0;
            bool result = false;

            lock (this)
            {
                switch (_VCType)
                {
                    case VirtualConnectionType.RDP:
                        result = WtsApi32.WTSVirtualChannelRead(VC_Handle, milSeconds, readMsg, BufferSize, ref BytesRead);
                        break;

                    case VirtualConnectionType.Citrix:
                        result = WfApi.WFVirtualChannelRead(VC_Handle, milSeconds, readMsg, BufferSize, ref BytesRead);
                        break;

                    case VirtualConnectionType.VDI:
                        result = RdpVCBridge.VDP_VirtualChannelRead(VC_Handle, milSeconds, readMsg, BufferSize, ref BytesRead);
                        break;
                }
            }

            if (result == true)
            {
                Array.Resize(ref readMsg, (int)(BytesRead));   // Resize this to the exact Bytes Read
            }
            return result;
        }

        /// <summary>
        /// Writes the whole message in one call. A null message throws inside the try and returns
        /// false, and NotSet also returns false.
        /// </summary>
        private bool WriteVirtualChannel(byte[] msg)
        {
            bool result = false;
            uint bytesWritten = 0;
            try
            {
                lock (this)
                {
                    switch (_VCType)
                    {
                        case VirtualConnectionType.RDP:
                            result = WtsApi32.WTSVirtualChannelWrite(VC_Handle, msg, (uint)msg.Length, ref bytesWritten);
                            break;

                        case VirtualConnectionType.Citrix:
                            result = WfApi.WFVirtualChannelWrite(VC_Handle, msg, (uint)msg.Length, ref bytesWritten);
                            break;

                        case VirtualConnectionType.VDI:
                            result = RdpVCBridge.VDP_VirtualChannelWrite(VC_Handle, msg, (uint)msg.Length, ref bytesWritten);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// CheckMessage calls this from the reader task on 'D', 'R' or an exception; the state
        /// argument lets 'R' report Connecting. Setting m_Event afterwards wakes anything waiting
        /// on it.
        /// </summary>
        public void StopReading(ConnectionState state = ConnectionState.Disconnected)
        {
            try
            {
                _bRead = false;

                // When called from CheckMessage, this pause cannot wait for the reader, since the
                // reader is the caller; its loop ends once control returns to the while check.
                System.Threading.Thread.Sleep(10);
                if (_readTask != null)
                    _readTask = null;

                FireStateChanged(state);
                m_Event.Set();
            }
            catch
            {
            }
        }
        #endregion
    }
}
