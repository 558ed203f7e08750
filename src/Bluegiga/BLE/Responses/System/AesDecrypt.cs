/*
 * Handler for the module's reply to AES decrypt, carrying AesDecryptEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void AesDecryptEventHandler(object sender, AesDecryptEventArgs e);

}
