/*
 * Handler for the module's reply to get channel map, carrying GetChannelMapEventArgs.
 */
namespace Bluegiga.BLE.Responses.Test
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void GetChannelMapEventHandler(object sender, GetChannelMapEventArgs e);

}
