/*
 * Handler for the reply to endpoint set watermarks, carrying EndpointSetWatermarksEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void EndpointSetWatermarksEventHandler(object sender, EndpointSetWatermarksEventArgs e);

}
