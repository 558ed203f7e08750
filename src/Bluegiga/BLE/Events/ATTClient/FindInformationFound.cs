/*
 * Handler signature for find-information-found events, with FindInformationFoundEventArgs as
 * payload.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void FindInformationFoundEventHandler(object sender, FindInformationFoundEventArgs e);

}
