/*
 * Handler for the module's reply to set OOB data, carrying SetOobDataEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetOobDataEventHandler(object sender, SetOobDataEventArgs e);

}
