/*
 * Handler for the module's reply to passkey entry, carrying PasskeyEntryEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void PasskeyEntryEventHandler(object sender, PasskeyEntryEventArgs e);

}
