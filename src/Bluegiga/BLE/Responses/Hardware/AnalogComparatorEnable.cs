/*
 * Handler for the reply to comparator enable, carrying AnalogComparatorEnableEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void AnalogComparatorEnableEventHandler(object sender, AnalogComparatorEnableEventArgs e);

}
