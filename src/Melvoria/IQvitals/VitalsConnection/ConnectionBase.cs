/*
 * Provides the thread loop behind a device connection. Connect starts ProcessLoop, which calls the
 * subclass's TryConnect until State becomes Connected. It then alternates reading with
 * TryGetMessage and sending the head of the send queue, spaced by MaxMessageSendRate, until the
 * link drops or Terminate is called, and then starts connecting again. Callers queue outgoing data
 * with SendMessage and receive data through MessageReceived, raised on the worker thread. The
 * queues and State are shared with the subclass and guarded by lock(this).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Melvoria.IQvitals.VitalsConnection
{
    public abstract class ConnectionBase
    {
        protected Thread m_Thread;
        /// <summary>
        /// Asks ProcessLoop to stop; it is checked between steps, so a step in progress finishes
        /// first.
        /// </summary>
        protected bool m_Terminate;
        /// <summary>
        /// True from the start of ProcessLoop until it has finished cleaning up.
        /// </summary>
        protected bool m_Running;

        internal event ConnectionStateChange StateChanged = null;
        public event ConnectingStateChange ConnectingStateChanged = null;
        public event ReportError ReportErrorEvent = null;

        public abstract string Name
        {
            get;
        }

        internal abstract void TryConnect();

        internal abstract byte[] TryGetMessage();
        internal abstract bool TrySendMessage(byte[] packet);
        internal event MessageReceived MessageReceived = null;
        protected Queue<byte[]> m_SendQueue;
        /// <summary>
        /// Set when a message is queued or termination is requested.
        /// </summary>
        protected AutoResetEvent m_Event;

        /// <summary>
        /// MinValue lets the first send go out immediately.
        /// </summary>
        private DateTime _LastSendTime = DateTime.MinValue;

        /// <summary>
        /// Milliseconds between sends; 0 means no spacing.
        /// </summary>
        protected int MaxMessageSendRate = 0;

        public bool CorruptMessage { get; set; }
        public bool NoHandshake { get; set; }

        public ConnectionState State { get; set; }

        internal ConnectionBase()
        {
            State = ConnectionState.Disconnected;
            m_Terminate = false;
            m_Running = false;
            m_SendQueue = new Queue<byte[]>();
            m_Event = new AutoResetEvent(false);
            m_Thread = null;
        }
        ~ConnectionBase()
        {
            if (m_Event != null)
                m_Event.Dispose();
            m_Event = null;
        }

        /// <summary>
        /// A running worker is stopped and joined before a new one starts, so only one ProcessLoop
        /// runs for each instance.
        /// </summary>
        internal void Connect()
        {
            if (m_Running)
            {
                Terminate();
                m_Thread.Join();
            }

            lock (this)
            {
                m_Terminate = false;
            }
            m_Thread = new Thread(new ThreadStart(ProcessLoop));
            m_Thread.Priority = ThreadPriority.Normal;
            m_Thread.Start();
        }

        /// <summary>
        /// Waits at most 800 ms for the worker to end, and swallows any exception.
        /// </summary>
        internal void Terminate()
        {
            try
            {
                lock (this)
                {
                    m_Terminate = true;
                    if (m_Event != null)
                        m_Event.Set();
                }

                if (m_Running)
                {

                    if (m_Thread.IsAlive)
                        m_Thread.Join(800);
                }
            }
            catch
            {
            }
        }

        internal void SendMessage(byte[] msg)
        {
            lock (this)
            {
                if (m_SendQueue != null)
                {
                    m_SendQueue.Enqueue(msg);
                    m_Event.Set();
                }
            }
        }

        /// <summary>
        /// With wait set it polls until the queue is empty or the connection leaves Connected, so
        /// it cannot block after the link drops.
        /// </summary>
        internal void FlushSendQueue(bool wait = false)
        {
            if (!wait)
            {
                lock (this)
                {
                    m_SendQueue.Clear();
                }
            }
            else
            {
                bool isEmpty = false;
                do
                {
                    lock (this)
                    {
                        isEmpty = (m_SendQueue.Count == 0);
                    }
                    Thread.Sleep(0);
                } while (!isEmpty && State == ConnectionState.Connected);
            }
        }

        private void ProcessLoop()
        {
            m_Running = true;
            m_Event.Reset();

            ProcessThreadStart();

            while (!m_Terminate)
            {
                // If we are not connected, try to connect
                if (State != ConnectionState.Connecting)
                    FireStateChanged(ConnectionState.Connecting);
                try
                {
                    // An exception from TryConnect only costs a 100 ms pause before the next
                    // attempt.
                    TryConnect();
                }
                catch (Exception)
                {
                    Thread.Sleep(100);
                }

                // Once connected, loop until we should terminate, or until we are disconnected
                while (State == ConnectionState.Connected && !m_Terminate)
                {
                    byte[] receiveMessage = null;
                    try
                    {
                        receiveMessage = TryGetMessage();
                    }
                    catch
                    {
                    }
                    if (receiveMessage != null)
                        FireMessageReceived(receiveMessage);

                    if (State != ConnectionState.Connected || m_Terminate)
                    {
                        break;
                    }

                    byte[] sendMessage = null;
                    lock (this)
                    {
                        if (m_SendQueue != null && m_SendQueue.Count > 0)
                            if ((DateTime.Now - _LastSendTime).TotalMilliseconds >= MaxMessageSendRate)
                                sendMessage = m_SendQueue.Peek();
                    }
                    if (sendMessage != null)
                    {
                        try
                        {
                            if (TrySendMessage(sendMessage))
                                lock (this)
                                {
                                    // Removes it only if it is still the head, because another
                                    // thread may have cleared or changed the queue during the
                                    // send.
                                    if (m_SendQueue.Count > 0 && m_SendQueue.Peek() == sendMessage)
                                        m_SendQueue.Dequeue();
                                }
                            // Also updated after a failed send, so a retry still waits
                            // MaxMessageSendRate.
                            _LastSendTime = DateTime.Now;
                        }
                        catch
                        {
                        }
                    }

                    if (State != ConnectionState.Connected || m_Terminate)
                    {
                        break;
                    }

                    Thread.Sleep(0);
                }

                if (m_Terminate)
                {
                    if (State == ConnectionState.Connected)
                    {
                        try
                        {
                            lock (this)
                            {
                                // Only a link that was connected at termination is disconnected.
                                TryDisconnect();
                            }
                        }
                        catch
                        {
                        }
                    }
                    break;
                }

                Thread.Sleep(0);
            }
            ProcessThreadExit();
            m_Running = false;
            FireStateChanged(ConnectionState.Disconnected);
        }

        protected void FireMessageReceived(byte[] msg)
        {
            MessageReceived?.Invoke(msg);
        }
        /// <summary>
        /// The state is changed under the lock, but the event is raised outside it and only when
        /// the value actually changed.
        /// </summary>
        protected void FireStateChanged(ConnectionState state)
        {
            // Make changes before notifications
            bool needNotification = false;
            lock (this)
            {
                if (State != state)
                {
                    State = state;
                    needNotification = true;
                }
            }
            // Notify only if something changed. If the state was already what we are setting, then do not re-trigger event
            if (needNotification && StateChanged != null)
                StateChanged(this, state);
        }

        protected void FireReportError(ConnectingError err)
        {
            if (ReportErrorEvent != null)
                ReportErrorEvent(err);
        }

        internal virtual void ProcessThreadStart()
        {
        }
        internal virtual void ProcessThreadExit()
        {
        }

        internal virtual void TryDisconnect()
        {
        }

        internal virtual void PauseConnection(bool pause)
        {
        }

        public virtual void Command(string cmd)
        {
        }

        #region state handling

        private string _ConnectingState;
        public string ConnectingState
        {
            get
            {
                // Explicit text wins; otherwise the number selects a ConnectingStates entry, and
                // -1 or a missing list gives null.
                return _ConnectingState == null && _ConnectingStateNum >= 0 && ConnectingStates != null ? ConnectingStates[ConnectingStateNum] : _ConnectingState;
            }
        }
        public List<string> ConnectingStates { get; set; }

        private int _ConnectingStateNum = -1;
        public int ConnectingStateNum { get { return _ConnectingStateNum; } }

        /// <summary>
        /// The event carries the text argument, which may be null; ConnectingState then resolves
        /// the number to its text.
        /// </summary>
        protected void SetConnectingState(int connectingStateNum, string connectingState = null)
        {
            _ConnectingStateNum = connectingStateNum;
            _ConnectingState = connectingState;

            if (ConnectingStateChanged != null)
                ConnectingStateChanged(this, connectingState);
        }
        #endregion
    }

}
