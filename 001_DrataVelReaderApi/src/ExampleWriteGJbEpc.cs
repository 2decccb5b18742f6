/*
 * Connects over serial, stops the reader, and writes the EPC "AABBCCDD" to the EPC area of a GJb
 * tag on antenna 1, starting at word 0. A header word holding the EPC length in words in its upper
 * 8 bits is placed in front of the data. The result of the write is printed from RtCode and RtMsg.
 */
using System;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;

namespace DrataVel.Reader.Api {
    public class ExampleWriteGJbEpc
    {

        private static void WriteGJbEpc()
        {
            GClient client = new GClient();
            eConnectionAttemptEventStatusType status;
            //串口连接
            if (client.OpenSerial("COM7:115200", 3000, out status))
            {

                MsgBaseStop msg = new MsgBaseStop();
                client.SendSynMsg(msg);
                if (msg.RtCode == 0)
                {
                    Console.WriteLine("发送停止命令成功");
                }
                else
                {
                    Console.WriteLine("发送停止命令失败");
                }

                string epc_parameter = "AABBCCDD";

                Console.WriteLine("EPC区起始地址：2" + " 需写入EPC：" + epc_parameter);
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey();
                //Message pro initialize.
                MsgBaseWriteGJb msgBaseWriteGJb = new MsgBaseWriteGJb();
                msgBaseWriteGJb.AntennaEnable = EnumG.AntennaNo_1;
                msgBaseWriteGJb.Area = EnumG.WorkArea_EPCArea;
                // The header word is written first, at word 0, followed by the EPC words.
                msgBaseWriteGJb.Start = 0;

                // "AABBCCDD" is 8 hex characters, so WordCount is 2.
                int WordCount = epc_parameter.Length / 4;
                //PC值高8bits用作表示EPC长度
                epc_parameter = System.Convert.ToString((ushort)(WordCount << 8), 16).PadLeft(4, '0') + epc_parameter;

                msgBaseWriteGJb.HexWriteData = epc_parameter.Trim().PadRight(WordCount * 4, '0');


                client.SendSynMsg(msgBaseWriteGJb);
                if (msgBaseWriteGJb.RtCode == 0)
                {
                    Console.WriteLine("GJb Write Success！");
                }
                else
                {
                    Console.WriteLine(msgBaseWriteGJb.RtMsg);
                }

                Console.ReadKey();

            }
            else
            {
                Console.WriteLine("connect fail.");
            }

            Console.ReadKey();
        }

    }
}
