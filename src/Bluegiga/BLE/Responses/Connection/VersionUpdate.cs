/*
 * Handler for the module's reply to version update, carrying VersionUpdateEventArgs.
 */
namespace Bluegiga.BLE.Responses.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void VersionUpdateEventHandler(object sender, VersionUpdateEventArgs e);

}
