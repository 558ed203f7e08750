/*
 * Handler for the reply to read by group type, carrying ReadByGroupTypeEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void ReadByGroupTypeEventHandler(object sender, ReadByGroupTypeEventArgs e);

}
