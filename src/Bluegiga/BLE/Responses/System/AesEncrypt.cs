/*
 * Handler for the module's reply to AES encrypt, carrying AesEncryptEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void AesEncryptEventHandler(object sender, AesEncryptEventArgs e);

}
