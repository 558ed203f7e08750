/*
 * Handler for the module's reply to whitelist bonds, carrying WhitelistBondsEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void WhitelistBondsEventHandler(object sender, WhitelistBondsEventArgs e);

}
