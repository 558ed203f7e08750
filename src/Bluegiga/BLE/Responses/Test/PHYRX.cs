/*
 * Handler for the module's reply to PHY receive, carrying PHYRXEventArgs as payload.
 */
namespace Bluegiga.BLE.Responses.Test
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PHYRXEventHandler(object sender, PHYRXEventArgs e);

}
