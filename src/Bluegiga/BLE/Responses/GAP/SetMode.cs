/*
 * Handler for the module's reply to GAP set mode, carrying SetModeEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetModeEventHandler(object sender, SetModeEventArgs e);

}
