/*
 * Handler for the module's reply to set filtering, carrying SetFilteringEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetFilteringEventHandler(object sender, SetFilteringEventArgs e);

}
