/*
 * Handler for the module's reply to disconnect, carrying DisconnectEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void DisconnectEventHandler(object sender, DisconnectEventArgs e);

}
