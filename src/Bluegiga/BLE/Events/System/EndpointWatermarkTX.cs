/*
 * Handler signature for transmit endpoint watermark events, with EndpointWatermarkTXEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void EndpointWatermarkTXEventHandler(object sender, EndpointWatermarkTXEventArgs e);

}
