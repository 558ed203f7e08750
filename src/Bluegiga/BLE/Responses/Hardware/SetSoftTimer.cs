/*
 * Handler for the module's reply to set soft timer, carrying SetSoftTimerEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetSoftTimerEventHandler(object sender, SetSoftTimerEventArgs e);

}
