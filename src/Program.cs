/*
 * Drives a CAN adapter from the command line. It connects on the given port, prints the library
 * and firmware versions, and sets the bit rate and acceptance filter. It then clears the receive
 * FIFO, sends each id#hexdata argument as a frame, and prints received frames until
 * CAN_Receive_Wait returns zero. Finally it reports the error code and disconnects.
 */
using System;
using static VMC3021_CAN_Utility.CANbus;

namespace VMC3021_CAN_Utility
{
    static class Program
    {
        // Usage: VMC3021_CAN_Utility <serial port> <can_baud_t> <filter id> <filter mask> [<id>#<data>]...
        static void Main(string[] args)
        {
            if (CAN_Connect(int.Parse(args[0])) == 0)
            {
                Console.WriteLine("Connect failed");
                return;
            }
            int nMajor = 0, nMinor = 0;
            byte Ver = 0, ErrorCode = 0;
            CAN_Get_DLL_Version(ref nMajor, ref nMinor);
            CAN_ReadFWVersion(ref Ver);
            Console.WriteLine("DLL " + nMajor + "." + nMinor + ", firmware " + Ver);
            can_filter_t Filter = new can_filter_t { act = 1, id = Convert.ToUInt32(args[2], 16), mid = Convert.ToUInt32(args[3], 16) };
            // The non-short-circuit | runs both calls, so the filter is still set when the speed
            // call fails.
            if ((CAN_SetCANSpeed((int)Enum.Parse(typeof(can_baud_t), args[1])) == 0) | (CAN_SetCANFilter(ref Filter) == 0))
                Console.WriteLine("Speed or filter failed");
            CAN_SetCANClearReceiveFIFO();
            can_msg_t MSG = new can_msg_t { data = new byte[8] };
            for (int i = 4; i < args.Length; i++)
            {
                string[] Frame = args[i].Split('#');
                MSG.id = Convert.ToUInt32(Frame[0], 16);
                // Two hex digits make one byte, so "01AB" gives dlc 2. The data part needs an even
                // digit count of at most 16 to fit the 8-byte array.
                MSG.dlc = (ushort)(Frame[1].Length / 2);
                for (int n = 0; n < MSG.dlc; n++)
                    MSG.data[n] = Convert.ToByte(Frame[1].Substring(2 * n, 2), 16);
                if (CAN_SetCANSendMessage(ref MSG) == 0)
                    Console.WriteLine("Send " + args[i] + " failed");
            }
            CAN_SetCANStopTransmit();
            while (CAN_Receive_Wait(ref MSG, 100) != 0)
                Console.WriteLine(MSG.id.ToString("X3") + "#" + BitConverter.ToString(MSG.data, 0, MSG.dlc).Replace("-", ""));
            CAN_GetCANErrorCode(ref ErrorCode);
            Console.WriteLine("Error code " + ErrorCode);
            CAN_Disconnect();
        }
    }
}
