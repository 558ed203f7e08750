/*
 * Handler for the reply to comparator interrupt config, carrying
 * AnalogComparatorConfigIrqEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void AnalogComparatorConfigIrqEventHandler(object sender, AnalogComparatorConfigIrqEventArgs e);

}
