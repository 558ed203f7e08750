/*
 * Handler signature for receive endpoint watermark events, with EndpointWatermarkRXEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void EndpointWatermarkRXEventHandler(object sender, EndpointWatermarkRXEventArgs e);

}
