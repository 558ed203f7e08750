/*
 * Models a peripheral write as a four-byte packet made of the command code, two address bytes and
 * a value byte. The nested Request is a three-byte read packet that carries only the two address
 * bytes. Every field is one byte, so values that are set wrap modulo 256.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class PeripheralMessage : VitalsMessage
    {
        public int AdrsHi { get { return _Msg[1]; } set { _Msg[1] = (byte)value; } }
        public int AdrsLo { get { return _Msg[2]; } set { _Msg[2] = (byte)value; } }
        public int Value { get { return _Msg[3]; } set { _Msg[3] = (byte)value; } }

        public PeripheralMessage(byte[] msg) : base(msg) { }

        public PeripheralMessage() : base(new byte[4])
        {
            _Msg[0] = 0x50;
        }

        public override string Name { get { return "Peripheral Write Message"; } }

        public class Request : VitalsMessage
        {
            public override string Name { get { return "Peripheral Read Request"; } }
            
            public Request(byte[] msg) : base(msg) { }

            public int AdrsHi { get { return _Msg[1]; } set { _Msg[1] = (byte)value; } }
            public int AdrsLo { get { return _Msg[2]; } set { _Msg[2] = (byte)value; } }
            
            /// <summary>
            /// The address bytes start at 0 and are filled through AdrsHi and AdrsLo after
            /// construction.
            /// </summary>
            public Request() : base(new byte[3])
            {
                _Msg[0] = 0x72;
            }
        }
            
    }
}
