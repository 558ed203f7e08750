/*
 * Handler for the reply to channel map get, carrying ChannelMapGetEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ChannelMapGetEventHandler(object sender, ChannelMapGetEventArgs e);

}
