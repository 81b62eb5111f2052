/*
 * Declares P/Invoke entry points into the native VMC3021_CAN.dll to connect a CAN adapter through
 * a serial port number, set bus speed and acceptance filters, send, receive and read error codes,
 * along with the enum and structs those calls exchange. Structs go by ref, so the native side
 * reads or fills the caller's instance in place.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace VMC3021_CAN_Utility
{
    class CANbus
    {
        [DllImport("VMC3021_CAN.dll")]
        public static extern void CAN_Get_DLL_Version(ref int nMajorVersion, ref int nMinorVersion);

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_Connect(int nSerialPortNum);

        [DllImport("VMC3021_CAN.dll")]
        public static extern void CAN_Disconnect();

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_ReadFWVersion(ref byte Ver);

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_SetCANSpeed(int nCANSpeed);

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_SetCANFilter(ref can_filter_t Filter);

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_SetCANSendMessage(ref can_msg_t MSG);

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_SetCANStopTransmit();

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_Receive(ref can_msg_t MSG);

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_Receive_Wait(ref can_msg_t MSG, ulong Milliseconds);

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_Receive_Block(ref can_msg_t MSG);

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_SetCANClearReceiveFIFO();

        [DllImport("VMC3021_CAN.dll")]
        public static extern int CAN_GetCANErrorCode(ref byte ErrorCode);





        /// <summary>
        /// Each member's numeric value is its position in the list, not the bit rate:
        /// CAN_BAUD_125000 is 10, and CAN_BAUD_10000, placed last, is 16 rather than falling in
        /// ascending order.
        /// </summary>
        public enum can_baud_t
        {
            CAN_BAUD_12500 = 0,
            CAN_BAUD_16000,
            CAN_BAUD_20000,
            CAN_BAUD_25000,
            CAN_BAUD_31250,
            CAN_BAUD_40000,
            CAN_BAUD_50000,
            CAN_BAUD_62500,
            CAN_BAUD_80000,
            CAN_BAUD_100000,
            CAN_BAUD_125000,
            CAN_BAUD_200000,
            CAN_BAUD_250000,
            CAN_BAUD_400000,
            CAN_BAUD_500000,
            CAN_BAUD_1000000,
            CAN_BAUD_10000
        };

        /// <summary>
        /// Field order and types fix the sequential layout the native code sees, so reordering or
        /// retyping a field changes what it reads.
        /// </summary>
        public struct can_filter_t
        {
            public ushort num;
            public uint id;
            public uint mid;
            public ushort rtr;
            public ushort ide;
            public ushort act;
        };

        public struct can_msg_t
        {
            public ushort ide;
            public uint id;
            public ushort dlc;

            /// <summary>
            /// Marshaled inline as exactly 8 bytes, the largest classic CAN payload, with dlc
            /// telling how many are used.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] data;
            public ushort rtr;
        };



    }
}
