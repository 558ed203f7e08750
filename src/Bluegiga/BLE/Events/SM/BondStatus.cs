/*
 * Handler signature for bond status events, receiving sender and BondStatusEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void BondStatusEventHandler(object sender, BondStatusEventArgs e);

}
