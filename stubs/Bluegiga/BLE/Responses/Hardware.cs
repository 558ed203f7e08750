/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the Hardware responses. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    /// <summary>
    /// Empty here, unlike BGLib, whose ADCReadEventArgs carries a result code and whose
    /// IOPortReadEventArgs carries the result, the port and the data read.
    /// </summary>
    public class ADCReadEventArgs : global::System.EventArgs
    {
        public ADCReadEventArgs()
        {

        }
    }
    public class AnalogComparatorConfigIrqEventArgs : global::System.EventArgs
    {
        public AnalogComparatorConfigIrqEventArgs()
        {

        }
    }
    public class AnalogComparatorEnableEventArgs : global::System.EventArgs
    {
        public AnalogComparatorEnableEventArgs()
        {

        }
    }
    public class AnalogComparatorReadEventArgs : global::System.EventArgs
    {
        public AnalogComparatorReadEventArgs()
        {

        }
    }
    public class I2CReadEventArgs : global::System.EventArgs
    {
        public I2CReadEventArgs()
        {

        }
    }
    public class I2CWriteEventArgs : global::System.EventArgs
    {
        public I2CWriteEventArgs()
        {

        }
    }
    public class IOPortConfigDirectionEventArgs : global::System.EventArgs
    {
        public IOPortConfigDirectionEventArgs()
        {

        }
    }
    public class IOPortConfigFunctionEventArgs : global::System.EventArgs
    {
        public IOPortConfigFunctionEventArgs()
        {

        }
    }
    public class IOPortConfigIrqEventArgs : global::System.EventArgs
    {
        public IOPortConfigIrqEventArgs()
        {

        }
    }
    public class IOPortConfigPullEventArgs : global::System.EventArgs
    {
        public IOPortConfigPullEventArgs()
        {

        }
    }
    public class IOPortIrqDirectionEventArgs : global::System.EventArgs
    {
        public IOPortIrqDirectionEventArgs()
        {

        }
    }
    public class IOPortIrqEnableEventArgs : global::System.EventArgs
    {
        public IOPortIrqEnableEventArgs()
        {

        }
    }
    public class IOPortReadEventArgs : global::System.EventArgs
    {
        public IOPortReadEventArgs()
        {

        }
    }
    public class IOPortWriteEventArgs : global::System.EventArgs
    {
        public IOPortWriteEventArgs()
        {

        }
    }
    public class SPIConfigEventArgs : global::System.EventArgs
    {
        public SPIConfigEventArgs()
        {

        }
    }
    public class SPITransferEventArgs : global::System.EventArgs
    {
        public SPITransferEventArgs()
        {

        }
    }
    public class SetRxgainEventArgs : global::System.EventArgs
    {
        public SetRxgainEventArgs()
        {

        }
    }
    public class SetSoftTimerEventArgs : global::System.EventArgs
    {
        public SetSoftTimerEventArgs()
        {

        }
    }
    public class SetTxpowerEventArgs : global::System.EventArgs
    {
        public SetTxpowerEventArgs()
        {

        }
    }
    public class TimerComparatorEventArgs : global::System.EventArgs
    {
        public TimerComparatorEventArgs()
        {

        }
    }
    public class UsbEnableEventArgs : global::System.EventArgs
    {
        public UsbEnableEventArgs()
        {

        }
    }
}
