/*
 * Handler for the module's reply to set receive gain, carrying SetRxgainEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetRxgainEventHandler(object sender, SetRxgainEventArgs e);

}
