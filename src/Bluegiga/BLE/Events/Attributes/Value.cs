/*
 * Handler signature for attribute value events, receiving sender and ValueEventArgs.
 */
namespace Bluegiga.BLE.Events.Attributes
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void ValueEventHandler(object sender, ValueEventArgs e);

}
