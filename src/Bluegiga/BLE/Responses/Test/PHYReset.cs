/*
 * Handler for the module's reply to PHY reset, carrying PHYResetEventArgs as payload.
 */
namespace Bluegiga.BLE.Responses.Test
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PHYResetEventHandler(object sender, PHYResetEventArgs e);

}
