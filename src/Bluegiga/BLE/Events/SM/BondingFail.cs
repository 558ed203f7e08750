/*
 * Handler signature for bonding-failure events, receiving sender and BondingFailEventArgs.
 */
namespace Bluegiga.BLE.Events.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void BondingFailEventHandler(object sender, BondingFailEventArgs e);

}
