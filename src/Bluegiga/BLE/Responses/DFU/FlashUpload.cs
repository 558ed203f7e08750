/*
 * Handler for the module's reply to DFU flash upload, carrying FlashUploadEventArgs.
 */
namespace Bluegiga.BLE.Responses.DFU
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void FlashUploadEventHandler(object sender, FlashUploadEventArgs e);

}
