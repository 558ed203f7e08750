/*
 * Handler signature for attribute-value events carrying AttributeValueEventArgs from the module.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void AttributeValueEventHandler(object sender, AttributeValueEventArgs e);

}
