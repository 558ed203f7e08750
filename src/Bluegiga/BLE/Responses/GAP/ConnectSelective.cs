/*
 * Handler for the reply to GAP connect selective, carrying ConnectSelectiveEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ConnectSelectiveEventHandler(object sender, ConnectSelectiveEventArgs e);

}
