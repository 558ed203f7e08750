/*
 * Handler signature for SMP data events, receiving sender and SMPDataEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void SMPDataEventHandler(object sender, SMPDataEventArgs e);

}
