/*
 * Carries a one-byte start and a one-byte length as a two-byte parameter body, start first, and
 * can rebuild both values from such a body.
 */
using DrataVel.Reader.Api.DAL;
using DrataVel.Reader.Api.Utils;
using System;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    ///<summary>
    ///读取ISO 18000 6b标签用户数据
    ///</summary>
    [Serializable]
    public class Param6bReadUserdata : Parameter
    {
        private byte start;
        private byte len;
        /// <summary>
        /// 起始地址
        /// </summary>
        public byte Start
        {
            get
            {
                return start;
            }

            set
            {
                start = value;
            }
        }
        /// <summary>
        /// 长度
        /// </summary>
        public byte Len
        {
            get
            {
                return len;
            }

            set
            {
                len = value;
            }
        }

        public Param6bReadUserdata()
        {
        }
        /// <summary>
        /// Input other than exactly two bytes, including null, is ignored and leaves Start and Len
        /// at 0.
        /// </summary>
        public Param6bReadUserdata(byte[] data)
        {
            if (data == null || data.Length != 2)
                return;
            this.start = data[0];
            this.len = data[1];        
        }
        public override byte[] toBytes()
        {
            // The output uses the same byte order the constructor reads, so new
            // Param6bReadUserdata(p.toBytes()) restores the same Start and Len.
            byte[] buffer = new byte[2];
            buffer[0] = start;
            buffer[1] = len;
            return buffer;
        }
    }
}
