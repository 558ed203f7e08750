/*
 * Handler for the reply to set scan parameters, carrying SetScanParametersEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetScanParametersEventHandler(object sender, SetScanParametersEventArgs e);

}
