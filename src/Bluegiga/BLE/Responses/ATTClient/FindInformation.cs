/*
 * Handler for the reply to find information, carrying FindInformationEventArgs.
 */
namespace Bluegiga.BLE.Responses.ATTClient
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void FindInformationEventHandler(object sender, FindInformationEventArgs e);

}
