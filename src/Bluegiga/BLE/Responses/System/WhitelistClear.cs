/*
 * Handler for the module's reply to whitelist clear, carrying WhitelistClearEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void WhitelistClearEventHandler(object sender, WhitelistClearEventArgs e);

}
