/*
 * Handler for the module's reply to get connections, carrying GetConnectionsEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void GetConnectionsEventHandler(object sender, GetConnectionsEventArgs e);

}
