/*
 * Handler signature for group-found events, with GroupFoundEventArgs as payload.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void GroupFoundEventHandler(object sender, GroupFoundEventArgs e);

}
