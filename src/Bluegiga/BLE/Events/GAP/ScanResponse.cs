/*
 * Handler signature for scan-response events, receiving sender and ScanResponseEventArgs.
 */
namespace Bluegiga.BLE.Events.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void ScanResponseEventHandler(object sender, ScanResponseEventArgs e);

}
