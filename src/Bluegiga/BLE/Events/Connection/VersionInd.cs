/*
 * Handler signature for version-indication events, receiving sender and VersionIndEventArgs.
 */
namespace Bluegiga.BLE.Events.Connection
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void VersionIndEventHandler(object sender, VersionIndEventArgs e);

}
