/*
 * Handler for the module's reply to ADC read, carrying ADCReadEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ADCReadEventHandler(object sender, ADCReadEventArgs e);

}
