/*
 * Handler signature for analog comparator status events, with AnalogComparatorStatusEventArgs
 * payload.
 */
namespace Bluegiga.BLE.Events.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void AnalogComparatorStatusEventHandler(object sender, AnalogComparatorStatusEventArgs e);

}
