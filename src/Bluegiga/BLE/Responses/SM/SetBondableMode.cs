/*
 * Handler for the reply to set bondable mode, carrying SetBondableModeEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetBondableModeEventHandler(object sender, SetBondableModeEventArgs e);

}
