/*
 * Replacement for Bluegiga's BGLib, written from this project's callers: the event-argument
 * types of the Hardware events. Only the fields that the connector reads are kept.
 */
namespace Bluegiga.BLE.Events.Hardware
{
    public class ADCResultEventArgs : global::System.EventArgs
    {
        public ADCResultEventArgs()
        {

        }
    }
    public class AnalogComparatorStatusEventArgs : global::System.EventArgs
    {
        public AnalogComparatorStatusEventArgs()
        {

        }
    }
    public class IOPortStatusEventArgs : global::System.EventArgs
    {
        public IOPortStatusEventArgs()
        {

        }
    }
    public class SoftTimerEventArgs : global::System.EventArgs
    {
        public SoftTimerEventArgs()
        {

        }
    }
}
