/*
 * Handler signature for no-license-key events, receiving sender and NoLicenseKeyEventArgs.
 */
namespace Bluegiga.BLE.Events.System
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void NoLicenseKeyEventHandler(object sender, NoLicenseKeyEventArgs e);

}
