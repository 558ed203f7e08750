/*
 * Handler for the module's reply to AES set key, carrying AesSetkeyEventArgs.
 */
namespace Bluegiga.BLE.Responses.System
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void AesSetkeyEventHandler(object sender, AesSetkeyEventArgs e);

}
