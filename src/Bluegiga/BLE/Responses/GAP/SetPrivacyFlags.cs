/*
 * Handler for the reply to set privacy flags, carrying SetPrivacyFlagsEventArgs.
 */
namespace Bluegiga.BLE.Responses.GAP
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void SetPrivacyFlagsEventHandler(object sender, SetPrivacyFlagsEventArgs e);

}
