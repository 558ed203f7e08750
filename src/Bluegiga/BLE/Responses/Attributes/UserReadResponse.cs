/*
 * Handler for the reply to user read response, carrying UserReadResponseEventArgs.
 */
namespace Bluegiga.BLE.Responses.Attributes
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void UserReadResponseEventHandler(object sender, UserReadResponseEventArgs e);

}
