/*
 * Handler signature for read-multiple-response events, receiving ReadMultipleResponseEventArgs.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void ReadMultipleResponseEventHandler(object sender, ReadMultipleResponseEventArgs e);

}
