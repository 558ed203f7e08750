/*
 * Handler for the module's reply to endpoint receive, carrying EndpointRXEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void EndpointRXEventHandler(object sender, EndpointRXEventArgs e);

}
