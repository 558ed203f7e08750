/*
 * Handler for the module's reply to timer comparator, carrying TimerComparatorEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void TimerComparatorEventHandler(object sender, TimerComparatorEventArgs e);

}
