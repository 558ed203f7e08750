/*
 * Handler for the reply to DFU flash upload finish, carrying FlashUploadFinishEventArgs.
 */
namespace Bluegiga.BLE.Responses.DFU
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void FlashUploadFinishEventHandler(object sender, FlashUploadFinishEventArgs e);

}
