/*
 * Handler for the module's reply to GAP connect direct, carrying ConnectDirectEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ConnectDirectEventHandler(object sender, ConnectDirectEventArgs e);

}
