/*
 * Handler for the reply to set advertising parameters, carrying SetAdvParametersEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetAdvParametersEventHandler(object sender, SetAdvParametersEventArgs e);

}
