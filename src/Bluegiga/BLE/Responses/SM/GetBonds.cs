/*
 * Handler for the module's reply to get bonds, carrying GetBondsEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void GetBondsEventHandler(object sender, GetBondsEventArgs e);

}
