/*
 * Handler signature for indicated events, receiving sender and IndicatedEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void IndicatedEventHandler(object sender, IndicatedEventArgs e);

}
