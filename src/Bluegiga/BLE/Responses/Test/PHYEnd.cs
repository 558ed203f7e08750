/*
 * Handler for the module's reply to PHY end, carrying PHYEndEventArgs as payload.
 */
namespace Bluegiga.BLE.Responses.Test
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PHYEndEventHandler(object sender, PHYEndEventArgs e);

}
