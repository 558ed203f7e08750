/*
 * Handler for the module's reply to raw transmit, carrying RawTXEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void RawTXEventHandler(object sender, RawTXEventArgs e);

}
