/*
 * Handler for the module's reply to connection update, carrying UpdateEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void UpdateEventHandler(object sender, UpdateEventArgs e);

}
