/*
 * Handler for the module's reply to set transmit power, carrying SetTxpowerEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetTxpowerEventHandler(object sender, SetTxpowerEventArgs e);

}
