/*
 * Handler for the module's reply to endpoint transmit, carrying EndpointTXEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void EndpointTXEventHandler(object sender, EndpointTXEventArgs e);

}
