/*
 * Handler for the module's reply to GAP discover, carrying DiscoverEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void DiscoverEventHandler(object sender, DiscoverEventArgs e);

}
