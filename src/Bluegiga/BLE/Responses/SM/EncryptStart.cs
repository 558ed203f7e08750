/*
 * Handler for the module's reply to encrypt start, carrying EncryptStartEventArgs.
 */
namespace Bluegiga.BLE.Responses.SM
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void EncryptStartEventHandler(object sender, EncryptStartEventArgs e);

}
