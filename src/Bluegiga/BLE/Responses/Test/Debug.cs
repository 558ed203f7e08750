/*
 * Test debug reply handler; distinct from the same-named System debug event handler.
 */
namespace Bluegiga.BLE.Responses.Test
{
    using Bluegiga;
    using Bluegiga.BLE.Responses;

    public delegate void DebugEventHandler(object sender, DebugEventArgs e);

}
