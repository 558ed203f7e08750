/*
 * Handler signature for soft timer events, receiving sender and SoftTimerEventArgs.
 */
namespace Bluegiga.BLE.Events.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void SoftTimerEventHandler(object sender, SoftTimerEventArgs e);

}
