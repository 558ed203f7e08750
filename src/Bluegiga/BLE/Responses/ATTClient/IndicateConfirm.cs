/*
 * Handler for the reply to indicate confirm, carrying IndicateConfirmEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void IndicateConfirmEventHandler(object sender, IndicateConfirmEventArgs e);

}
