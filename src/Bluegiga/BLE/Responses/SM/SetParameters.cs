/*
 * Handler for the module's reply to SM set parameters, carrying SetParametersEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetParametersEventHandler(object sender, SetParametersEventArgs e);

}
