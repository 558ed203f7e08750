/*
 * Handler for the reply to user write response, carrying UserWriteResponseEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void UserWriteResponseEventHandler(object sender, UserWriteResponseEventArgs e);

}
