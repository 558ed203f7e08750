/*
 * Handler for the reply to set directed connectable mode, carrying
 * SetDirectedConnectableModeEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetDirectedConnectableModeEventHandler(object sender, SetDirectedConnectableModeEventArgs e);

}
