/*
 * Handler for the module's reply to test channel mode, carrying ChannelModeEventArgs.
 */
namespace Bluegiga.BLE.Responses.Test
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ChannelModeEventHandler(object sender, ChannelModeEventArgs e);

}
