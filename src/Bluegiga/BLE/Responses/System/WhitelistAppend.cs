/*
 * Handler for the module's reply to whitelist append, carrying WhitelistAppendEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void WhitelistAppendEventHandler(object sender, WhitelistAppendEventArgs e);

}
