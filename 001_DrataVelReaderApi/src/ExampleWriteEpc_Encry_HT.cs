/*
 * Connects over serial, stops the reader, and writes an encrypted EPC to the EPC area on antenna
 * 1, starting at word address 1. The hex EPC string has its non-hex characters removed. It is
 * converted to bytes and encrypted with DES-ECB using the default key from DESUtils. The
 * ciphertext is turned back into hex, and a PC word holding the word count in its top 5 bits is
 * placed in front of it.
 */
using System;
using System.Text.RegularExpressions;
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Protocol.Gx;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api {
    public class ExampleWriteEpc_Encry_HT
    {

        private static void WriteEncryptedEpc()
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

                // 24 hex characters, which is 12 bytes before encryption.
                string epc_parameter = "0123456789AB112233445566";

                Console.WriteLine("Soft kJgIChjNinpPykvQ着above" + epc_parameter);
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey();
                //Message pro initialize.
                MsgBaseWriteEpc msgBaseWriteEpc = new MsgBaseWriteEpc();
                msgBaseWriteEpc.AntennaEnable = EnumG.AntennaNo_1;
                msgBaseWriteEpc.Area = EnumG.WorkArea_EPCArea;
                
                msgBaseWriteEpc.Start = 1;//address:0x0001
                // Regex.Replace removes every character that is not a hex digit, such as spaces or
                // dashes, before the conversion.
                byte[] epcBytes = Util.ConvertHexStringToByteArray(Regex.Replace(epc_parameter, @"[^0-9A-Fa-f]", ""));

                // If the conversion returns null, the string is not encrypted and the plaintext
                // hex continues to the length step below.
                if (epcBytes != null)
                {
                    epc_parameter = Util.ConvertByteArrayToHexString(DESUtils.DesEncodeECB(DESUtils.DES_ECB_DEFAULT_KEY, null, epcBytes));
                }

                // Four hex characters make one 16-bit word, and integer division drops any
                // remainder.
                int WordCount = epc_parameter.Length / 4;
                //PC值高5bits用作表示EPC长度
                epc_parameter = System.Convert.ToString((ushort)(WordCount << 11), 16).PadLeft(4, '0') + epc_parameter;

                msgBaseWriteEpc.HexWriteData = epc_parameter.Trim().PadRight(WordCount * 4, '0');

                client.SendSynMsg(msgBaseWriteEpc);
                // On failure the reader's RtMsg is printed instead of a fixed message.
                if (msgBaseWriteEpc.RtCode == 0)
                {
                    Console.WriteLine("Soft HighGetLowByteSuccess！");
                }
                else
                {
                    Console.WriteLine(msgBaseWriteEpc.RtMsg);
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
