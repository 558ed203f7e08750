/*
 * Handler signature for ADC result events, receiving sender and ADCResultEventArgs.
 */
namespace Bluegiga.BLE.Events.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Events;

    public delegate void ADCResultEventHandler(object sender, ADCResultEventArgs e);

}
