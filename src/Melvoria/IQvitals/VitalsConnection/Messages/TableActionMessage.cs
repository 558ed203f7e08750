/*
 * Carries table status and button presses. TableActionMessage is the two-byte message beginning
 * with 'Z'; its byte 1 packs the connection status and the table state. The nested Request is
 * three bytes beginning with 'z' and reports button presses as single flags, five in byte 1 and
 * eight in byte 2. Each property reads and writes the shared buffer directly through BitOperator.
 */
namespace Melvoria.IQvitals.VitalsConnection.Messages
{
    public class TableActionMessage : VitalsMessage
	{
        /// <summary>
        /// Members take their default values in order, 0 to 2 for ConnectionStatusEnum and 0 to 5
        /// for TableStatusEnum. These numbers are what gets packed into byte 1.
        /// </summary>
        public enum ConnectionStatusEnum { Not_Connected, Serial_Connection, BLE_Connection}
        public enum TableStatusEnum { Ready_Idle, Zeroing, Quick_Exam, Home, Manual_Movement, Obtaining_Weight}        

        public override string Name
		{
			get
			{
				return "Table Status Message";
			}
		}     

		public TableActionMessage(byte[] msg) : base(msg) { }

        public TableActionMessage() : base(new byte[2]) { _Msg[0] = (byte)'Z'; }

        /// <summary>
        /// BitOperator receives 0 and 2 here and 2 and 3 for TableStatus, so the two fields share
        /// byte 1.
        /// </summary>
        public ConnectionStatusEnum ConnectionStatus		
		{
			set
			{
				_Msg[1] = BitOperator.SetBits<ConnectionStatusEnum>(_Msg[1], value, 0, 2);
			}
			get
			{
				return BitOperator.GetBits<ConnectionStatusEnum>(_Msg[1], 0, 2);
			}
		}        

		public TableStatusEnum TableStatus
		{
			set
			{
				_Msg[1] = BitOperator.SetBits<TableStatusEnum>(_Msg[1], value, 2, 3);
			}
			get
			{
				return BitOperator.GetBits<TableStatusEnum>(_Msg[1], 2, 3);
			}
		}

        /// <summary>
        /// Byte 1 of Request holds ZeroPressed through StartPressed at positions 4 down to 0. Byte
        /// 2 holds the eight tilt, foot, back and base buttons at positions 7 down to 0.
        /// </summary>
        public class Request : VitalsMessage
		{	
			public override string Name
			{
				get
				{
					return "Table Action Message Request";
				}
			}

            /// <summary>
            /// Each getter compares the BitOperator result with 1, so a set bit reads as pressed.
            /// </summary>
            public bool ZeroPressed
            {
                set
                {
                    _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 4, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[1], 4, 1) == 1;
                }
            }
            public bool QuickExamPressed
            {
                set
                {
                    _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 3, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[1], 3, 1) == 1;
                }
            }
            public bool HomePressed
            {
                set
                {
                    _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 2, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[1], 2, 1) == 1;
                }
            }
            public bool StopPressed
            {
                set
                {
                    _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 1, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[1], 1, 1) == 1;
                }
            }
            public bool StartPressed
            {
                set
                {
                    _Msg[1] = BitOperator.SetBits(_Msg[1], value ? 1 : 0, 0, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[1], 0, 1) == 1;
                }
            }
            /// <summary>
            /// The two buttons for each part sit on neighbouring positions, with down one above up:
            /// tilt 7 and 6, foot 5 and 4, back 3 and 2, base 1 and 0.
            /// </summary>
            public bool TiltDownPressed
            {
                set
                {
                    _Msg[2] = BitOperator.SetBits(_Msg[2], value ? 1 : 0, 7, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[2], 7, 1) == 1;
                }
            }
            public bool TiltUpPressed
            {
                set
                {
                    _Msg[2] = BitOperator.SetBits(_Msg[2], value ? 1 : 0, 6, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[2], 6, 1) == 1;
                }
            }
            public bool FootDownPressed
            {
                set
                {
                    _Msg[2] = BitOperator.SetBits(_Msg[2], value ? 1 : 0, 5, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[2], 5, 1) == 1;
                }
            }
            public bool FootUpPressed
            {
                set
                {
                    _Msg[2] = BitOperator.SetBits(_Msg[2], value ? 1 : 0, 4, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[2], 4, 1) == 1;
                }
            }
            public bool BackDownPressed
            {
                set
                {
                    _Msg[2] = BitOperator.SetBits(_Msg[2], value ? 1 : 0, 3, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[2], 3, 1) == 1;
                }
            }
            public bool BackUpPressed
            {
                set
                {
                    _Msg[2] = BitOperator.SetBits(_Msg[2], value ? 1 : 0, 2, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[2], 2, 1) == 1;
                }
            }
            public bool BaseDownPressed
            {
                set
                {
                    _Msg[2] = BitOperator.SetBits(_Msg[2], value ? 1 : 0, 1, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[2], 1, 1) == 1;
                }
            }
            public bool BaseUpPressed
            {
                set
                {
                    _Msg[2] = BitOperator.SetBits(_Msg[2], value ? 1 : 0, 0, 1);
                }
                get
                {
                    return BitOperator.GetBits(_Msg[2], 0, 1) == 1;
                }
            }
            public Request(byte[] msg) : base(msg) { }

            /// <summary>
            /// The parameterless form starts with both button bytes zero, so every pressed flag is
            /// false until set.
            /// </summary>
            public Request() : base(new byte[3]) { _Msg[0] = (byte)'z'; }
		}
	}        
}
