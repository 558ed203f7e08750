/*
 * Handler for the reply to comparator read, carrying AnalogComparatorReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void AnalogComparatorReadEventHandler(object sender, AnalogComparatorReadEventArgs e);

}
