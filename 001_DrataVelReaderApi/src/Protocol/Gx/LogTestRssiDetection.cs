/*
 * Decodes the reply to the RSSI-detection test into ListRssiDetection. The payload is a series of
 * records. Each starts with an antenna-configuration byte, and a nonzero byte is followed by three
 * bytes passed to ParamRssiDetection. Each ackUnpack call on at least four bytes builds a new
 * list, which replaces the old one.
 */
using DrataVel.Reader.Api.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    /// <summary>
    /// 测试Rssi检测命令返回信息
    /// </summary>
    public class LogTestRssiDetection : Message
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LogTestRssiDetection()
        {
        }

        /// <summary>
        /// Null until ackUnpack receives four or more bytes, and replaced by a new list on each
        /// such call.
        /// </summary>
        private List<ParamRssiDetection> myList;
        /// <summary>
        /// Rssi检测结果集
        /// </summary>
        public List<ParamRssiDetection> ListRssiDetection
        {
            get
            {
                return myList;
            }
            set
            {
                myList=value;
            }
        }
        /// <summary>
        /// 无
        /// </summary>
        public override void pack()
        {
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void ackUnpack()
        {
            // Four bytes is one nonzero antenna byte plus its three-byte body. With less data
            // myList keeps its previous value.
            if (cData != null && cData.Length >= 4)//单天线一次循环
            {
                int myoffset = 0;
                BitArray data = Util.ConvertByteArrayToBitArray(cData);
                myList = new List<ParamRssiDetection>();
                while (myoffset/8< cData.Length)
                {
                    byte antCfg = (byte)Util.CalculateVal(ref data, ref myoffset, 8);
                    // A zero antenna byte has no body and adds no entry. Example: 01 a b c 00 02 d
                    // e f gives two entries.
                    if (antCfg > 0)
                    {
                        byte[] bs = new byte[3];
                        // Array.Copy throws if fewer than three bytes follow a nonzero antenna
                        // byte.
                        Array.Copy(cData, myoffset / 8, bs, 0, bs.Length);
                        // The copy is done outside the bit reader, so the cursor is moved forward
                        // 24 bits by hand to reach the next antenna byte.
                        myoffset = myoffset + bs.Length * 8;
                        ParamRssiDetection a = new ParamRssiDetection(bs);
                        myList.Add(a);
                    }
                }
            }
        }
    }
}
