/*
 * Handler for the module's reply to flash erase page, carrying ErasePageEventArgs.
 */
namespace Bluegiga.BLE.Responses.Flash
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ErasePageEventHandler(object sender, ErasePageEventArgs e);

}
