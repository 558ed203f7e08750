/*
 * Handler signature for attribute-found events carrying AttributeFoundEventArgs from the BLE
 * module.
 */
namespace Bluegiga.BLE.Events.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void AttributeFoundEventHandler(object sender, AttributeFoundEventArgs e);

}
