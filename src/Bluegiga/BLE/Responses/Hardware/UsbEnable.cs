/*
 * Handler for the module's reply to USB enable, carrying UsbEnableEventArgs.
 */
namespace Bluegiga.BLE.Responses.Hardware
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void UsbEnableEventHandler(object sender, UsbEnableEventArgs e);

}
