/*
 * Handler signature for PS key events, receiving sender and PSKeyEventArgs.
 */
namespace Bluegiga.BLE.Events.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void PSKeyEventHandler(object sender, PSKeyEventArgs e);

}
