using HidSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Melvoria.IQvitals.VitalsConnection
{
    public class UsbConnection : ConnectionBase
    {
        #region Private Constants
        private const int _UsbVendorId = 0x065C;
        private const int _UsbProductId = 0x0201;

        private HidDevice _HidDevice = null;
        private HidStream _HidStream = null;

        private Queue<byte[]> _ReceiveQueue = null;

        private const string STATE_ScanningDevices = "Scanning USB devices";
        private const string STATE_WaitingForDeviceNotification = "Waiting for new USB device notification";
        private const string STATE_VitalsDeviceFound = "Found IQvitals device";

        /// <summary> Indexes into ConnectingStates; Error has no entry there and always comes with its text. </summary>
        private new enum ConnectingState { Start, Scanning, WaitingForDevice, Connect, Error }
        #endregion

        #region Public Methods
        public override string Name
        {
            get
            {
                return "USB";
            }
        }
        #endregion

        #region Internal Methods
        internal override void TryConnect()
        {
            // display connect state metrics
            SetConnectingState((int)ConnectingState.Scanning, STATE_ScanningDevices);

            // if no usb handle try to find en_IQvitals device to open (if previously disconnected, user may have reconnected)
            if (_HidDevice == null)
            {
                var loader = new HidDeviceLoader();
                _HidDevice = loader.GetDeviceOrDefault(_UsbVendorId, _UsbProductId);
            }

            // if HidDevice found, and port not already open; attempt to open...
            if (_HidDevice != null && _HidStream == null)
            {
                SetConnectingState((int)ConnectingState.Connect, STATE_VitalsDeviceFound);

                try
                {
                    _HidStream = _HidDevice.Open();
                }
                catch (Exception ex)  // something bad happened while opening
                {
                    Debug.WriteLine(ex.Message);

                    // HidDevice got released someplace; we cannot re-open it, so we will have to re-create it (see above)
                    _HidDevice = null;

                    SetConnectingState((int)ConnectingState.Error, ex.Message);
                }

                // The HidDevice is now open and ready to commmunicate
                if (_HidDevice != null)
                {
                    // Kick off a asynch task to read the USB stream
                    var stream = _HidStream;
                    Task.Run(() =>
                    {
                        while (!m_Terminate && _HidStream == stream)
                        {
                            try
                            {
                                var data = stream.Read();

                                if (data != null)
                                {
                                    var dataMsg = VitalsPacket.PacketToMessage(data);

                                    if (dataMsg != null)
                                    {
                                        lock (this)
                                        {
                                            if (_ReceiveQueue != null)
                                            {
                                                _ReceiveQueue.Enqueue(dataMsg);
                                                m_Event.Set();
                                            }
                                        }
                                    }
                                    else // data received is not IQvitals protocol message...
                                    {
                                        Debug.WriteLine("Invalid packet received");
                                        VitalsConnection.MsgLogger.ForceLog(false, data);
                                    }
                                }
                                else
                                    Thread.Sleep(0);    // try reading again
                            }
                            catch (TimeoutException)
                            {
                                // IF this is a timeout on a read, then ignore silently... just an indication there was no data available on the endpoint pipe
                            }
                            catch (Exception)   // for now, assume any other exception is related to the device being no longer available...
                            {
                                // If an error happens please assume the connections state is unknown. For example: The 
                                //   "unknown error" exception can occur in the scenario when the network cable is unplugged
                                //   temporarily. The connection has not reset. Instead the IQVitals device has reset itself
                                //   due to the disconnect and will attempt to reconnect shortly.                    
                                lock(this)
                                {
                                    if (_HidStream != stream)
                                        return;     // a disconnect closed this stream; a newer one may be open
                                    if (_HidStream != null)
                                    {
                                        _HidStream.Close();
                                        _HidStream.Dispose();
                                        _HidStream = null;
                                    }
                                    _HidDevice = null;
                                }
                                FireStateChanged(ConnectionState.Disconnected);
                                m_Event.Set();
                                return;
                            }
                        }
                    });

                    // Report the connected state (may want to Sleep here to allow handshake to complete?)
                    FireStateChanged(ConnectionState.Connected);
                }
            }
            else
                // when nothing to connect to; i.e. raw USB allows device script to partner, avoid having thread consume processing loop
                m_Event.WaitOne(1000);
        }

        internal override void TryDisconnect()
        {
            if (_HidStream != null)
            {
                _HidStream.Close();
                _HidStream.Dispose();
                _HidStream = null;
                _HidDevice = null;
                FireStateChanged(ConnectionState.Disconnected);
            }
            SetConnectingState((int)ConnectingState.Start);
        }

        internal override byte[] TryGetMessage()
        {
            byte[] data = null;

            lock (this)
            {
                if (_HidStream != null && _ReceiveQueue != null)
                {
                    if (_ReceiveQueue.Count > 0)
                        data = _ReceiveQueue.Dequeue();
                }
            }
            return data;
        }

        internal override bool TrySendMessage(byte[] msg)
        {
            if (_HidStream != null)
            {
                var packet = new byte[65];

                if (VitalsPacket.MessageToPacket(msg, packet))
                {
                    packet[0] = 0;  // reportId (always do this last... used in MessageToPacket

                    try
                    {
                        if (CorruptMessage)     // unit testing - cause checksum to fail this message
                            packet[5] ^= 0x04;

                        _HidStream.Write(packet);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // This can occur when the HidStream is no longer valid (eg. USB device suddenly removed). We will
                        // catch it here, just as a trap, but the DeviceConnection object will learn that the device is
                        // disconnected via the absence of an ACK.
                        Debug.WriteLine(ex);
                        return false;
                    }
                }
                else
                {
                    Debug.WriteLine("Message is too long to fit in 64 byte USB buffer");
                    return false;
                }
            }
            return false;
        }
        #endregion

        #region Constructor & Destructor
        public UsbConnection() : base()
        {
            _ReceiveQueue = new Queue<byte[]>();

            // List of IQ-View Progress states
            ConnectingStates = new List<string>();
            ConnectingStates.Add("Waiting to scan");
            ConnectingStates.Add(STATE_ScanningDevices);
            ConnectingStates.Add(STATE_WaitingForDeviceNotification);
            ConnectingStates.Add(STATE_VitalsDeviceFound);

            SetConnectingState((int)ConnectingState.Start);
        }

        ~UsbConnection()
        {
            if (_HidStream != null)
                _HidStream.Dispose();
        }
        #endregion
    }
}
