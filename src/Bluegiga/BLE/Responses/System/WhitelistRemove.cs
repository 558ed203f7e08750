/*
 * Handler for the module's reply to whitelist remove, carrying WhitelistRemoveEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void WhitelistRemoveEventHandler(object sender, WhitelistRemoveEventArgs e);

}
