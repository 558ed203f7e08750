/*
 * Handler for the module's reply to PHY transmit, carrying PHYTXEventArgs as payload.
 */
namespace Bluegiga.BLE.Responses.Test
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PHYTXEventHandler(object sender, PHYTXEventArgs e);

}
