/*
 * Handler signature for IO port status events, receiving sender and IOPortStatusEventArgs.
 */
namespace Bluegiga.BLE.Events.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void IOPortStatusEventHandler(object sender, IOPortStatusEventArgs e);

}
