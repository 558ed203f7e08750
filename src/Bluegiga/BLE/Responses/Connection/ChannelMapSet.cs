/*
 * Handler for the reply to channel map set, carrying ChannelMapSetEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ChannelMapSetEventHandler(object sender, ChannelMapSetEventArgs e);

}
