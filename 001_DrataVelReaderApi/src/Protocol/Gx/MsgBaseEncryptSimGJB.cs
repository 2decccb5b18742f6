/*
 * Builds the request for message 100, which runs the GJB SIM operations: init, password change,
 * tag-password generation, encryption and decryption. It also reads back their results. Callers
 * set any of the five parameter objects. pack writes each set object as a one-byte PID followed by
 * its own bytes, with no length field, in the fixed order 0x01 to 0x05. ackUnpack walks the reply
 * as a chain of PID and result-code pairs. For PIDs 3, 4 and 5 it stores the returned tag
 * password, encrypted data or decrypted data, each in both byte and hex-string form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Protocol.Gx
{
    public class MsgBaseEncryptSimGJB : Message
    {
        /// <summary>
        /// A null parameter is left out of the packed body, so only the operations whose object is
        /// set are sent, and several can share one request.
        /// </summary>
        private ParamGJBSimInit SimInit_;
        private ParamGJBSimChangePwd SimChangePwd_;
        private ParamGJBSimMakeTagPwd SimMakeTagPwd_;
        private ParamGJBSimEcrypt Ecrypt_;
        private ParamGJBSimDecrypt Decrypt_;
        /// <summary>
        /// Each result field stays null until a successful reply block for the matching PID is
        /// unpacked, and each byte array gets its hex-string twin at the same moment.
        /// </summary>
        private byte[] MakeTagPwdRt_;
        private string SMakeTagPwdRt_;
        private byte[] EcryptRt_;
        private string SEcryptRt_;
        private byte[] DecryptRt_;
        private string SDecryptRt_;

        /// <summary>
        ///  初始化
        /// </summary>
        public  ParamGJBSimInit SimInit { get { return SimInit_; } set { SimInit_ = value; } }
        /// <summary>
        /// 修改读写密码
        /// </summary>
        public  ParamGJBSimChangePwd SimChangePwd  { get { return SimChangePwd_; } set { SimChangePwd_ = value; } }
        /// <summary>
        /// 生成标签密码 
        /// </summary>
        public  ParamGJBSimMakeTagPwd SimMakeTagPwd  { get { return SimMakeTagPwd_; } set { SimMakeTagPwd_ = value; } }
        /// <summary>
        /// 加密 
        /// </summary>
        public  ParamGJBSimEcrypt Ecrypt { get { return Ecrypt_; } set {Ecrypt_= value; } }
        /// <summary>
        /// 解密 
        /// </summary>
        public  ParamGJBSimDecrypt Decrypt { get { return Decrypt_; } set { Decrypt_ = value; } }
        /// <summary>
        /// 返回的标签密码,byte []  
        /// </summary>
        public byte[] MakeTagPwdRt  { get { return MakeTagPwdRt_; } set { MakeTagPwdRt_ = value; } }
        /// <summary>
        /// 返回的标签密码，string 
        /// </summary>
        public  string SMakeTagPwdRt    { get { return SMakeTagPwdRt_; } set { SMakeTagPwdRt_ = value; } } 
        /// <summary>
        /// 返回的加密数据 ,byte []
        /// </summary>
        public byte[] EcryptRt   { get { return EcryptRt_; } set { EcryptRt_ = value; } }  
        /// <summary>
        /// 返回的加密数据 ，string
        /// </summary>
        public string SEcryptRt   { get { return SEcryptRt_; } set { SEcryptRt_ = value; } }
        /// <summary>
        /// 返回的解密数据 byte []
        /// </summary> 
        public byte[] DecryptRt  { get { return DecryptRt_; } set { DecryptRt_ = value; } }
        /// <summary>
        /// 返回的解密数据 ，string 
        /// </summary>
        public string SDecryptRt  { get { return SDecryptRt_; } set { SDecryptRt_ = value; } }

        /// <summary>
        /// Sets message id 100 in the base category; w holds the body length and stays 0 until pack
        /// runs.
        /// </summary>
        public MsgBaseEncryptSimGJB()
        {
            try
            {
                this.msgType = new MsgType();
                this.msgType.mt_8_11 = EnumG.MSG_TYPE_BIT_BASE;
                this.msgType.msgId = 100;
                w = 0;
            }
            catch (Exception ex)
            {
                 
            }
        }
 
        /// <summary>
        /// Fills a bit buffer sized for the largest message, with t as the bit cursor advanced
        /// after every field. No length follows a PID, so the body does not carry the size of each
        /// parameter's bytes. Example: with only SimInit set and a 2-byte toBytes, t ends at 8 + 16
        /// = 24 bits, a 3-byte body.
        /// </summary>
        public override void  pack()
        {
            int len = ((8 * Message.BUFFER_SIZE));
            bool[] temp = new bool[len];
            int t = 0;
            if (SimInit_ != null)
            {
                Util.ConvertIntToBitArray(0x01, 8).CopyTo(temp, t);
                t = t + 8;
                byte[] p1 = SimInit_.toBytes();
                Util.ConvertByteArrayToBitArray(p1).CopyTo(temp, t);
                t = t + 8 * p1.Length;
            }
            if (SimChangePwd_ != null)
            {
                Util.ConvertIntToBitArray(0x02, 8).CopyTo(temp, t);
                t = t + 8;
                byte[] p2 = SimChangePwd_.toBytes();
                Util.ConvertByteArrayToBitArray(p2).CopyTo(temp, t);
                t = t + 8 * p2.Length;
            }
            if (SimMakeTagPwd_ != null)
            {
                Util.ConvertIntToBitArray(0x03, 8).CopyTo(temp, t);
                t = t + 8;
                byte[] p3 = SimMakeTagPwd_.toBytes();
                Util.ConvertByteArrayToBitArray(p3).CopyTo(temp, t);
                t = t + 8 * p3.Length;
            }
            if (Ecrypt_ != null)
            {
                Util.ConvertIntToBitArray(0x04, 8).CopyTo(temp, t);
                t = t + 8;
                byte[] p4 = Ecrypt_.toBytes();
                Util.ConvertByteArrayToBitArray(p4).CopyTo(temp, t);
                t = t + 8 * p4.Length;
            }
            if (Decrypt_ != null)
            {
                Util.ConvertIntToBitArray(0x05, 8).CopyTo(temp, t);
                t = t + 8;
                byte[] p5 = Decrypt_.toBytes();
                Util.ConvertByteArrayToBitArray(p5).CopyTo(temp, t);
                t = t + 8 * p5.Length;
            }        
            // Only the first t bits are kept; with no parameter set t is 0 and nothing is copied.
            bool[] temp2 = new bool[t];

            //将全局开辟的字节大小数组“截取”为实际的大小
            System.Array.Copy(temp, 0, temp2, 0, t);
            this.cData = Util.ConvertBitArrayToByteArray(temp2);
            w = cData.Length;
        }
 
        /// <summary>
        /// Result code 0x00 maps to the success text, and 0x01 to 0x04 all share the
        /// parameter-range text; any other code leaves RtMsg unchanged.
        /// </summary>
        public override void ackUnpack()
        {
            Dictionary<byte, String> Rtcode = new Dictionary<byte, string>();
            Rtcode.Add(0x00, ObjectLangUtil.GetString(P11_Const.reader_error_hints8));//"操作成功");
            Rtcode.Add(0x01, ObjectLangUtil.GetString(P11_Const.reader_error_hints2));// "参数范围错误");
            Rtcode.Add(0x02, ObjectLangUtil.GetString(P11_Const.reader_error_hints2));// "参数范围错误");
            Rtcode.Add(0x03, ObjectLangUtil.GetString(P11_Const.reader_error_hints2));// "参数范围错误");
            Rtcode.Add(0x04, ObjectLangUtil.GetString(P11_Const.reader_error_hints2));// "参数范围错误");

            if (null != cData && 0 != cData.Length)
            {
                int templen = 0;
                System.Collections.BitArray m_bit = Util.ConvertByteArrayToBitArray(cData);

                // Each pass reads a PID byte and then a result byte; templen counts bits, so
                // templen/8 is the offset of the next unread byte. PIDs 1 and 2, and any block
                // whose result is not 0x00, consume only those two bytes, and the next pass reads
                // the following pair.
                while (templen/8 < cData.Length)
                {
                    byte rt = (byte)Util.CalculateVal(ref m_bit, ref templen, 8);
                    RtCode = (byte)Util.CalculateVal(ref m_bit, ref templen, 8);

                    switch (rt)
                    {
                        // The tag password is a fixed 4 bytes after the result. Example: the reply
                        // 03 00 A1 B2 C3 D4 stores those four bytes and moves templen to 48 bits,
                        // equal to the 6-byte length, which ends the loop.
                        case 0x03:
                            if (RtCode == 0x00)
                            {
                                MakeTagPwdRt_ = new byte[4];
                                if (MakeTagPwdRt_.Length > 0)
                                {
                                    System.Array.Copy(cData, templen / 8, MakeTagPwdRt_, 0, MakeTagPwdRt_.Length);
                                }
                                SMakeTagPwdRt_ = Util.ConvertByteArrayToHexString(MakeTagPwdRt_);                                 
                                templen = templen + MakeTagPwdRt_.Length * 8;
                            }                            
                            break;
                        case 0x04:
                            if (RtCode == 0x00)
                            {
                                // The payload is the rest of the reply after the PID and result,
                                // and the cursor skips it so the loop ends after this block.
                                EcryptRt_ = new byte[cData.Length - templen / 8];
                                System.Array.Copy(cData, templen / 8, EcryptRt_, 0, EcryptRt_.Length);
                                SEcryptRt_ = Util.ConvertByteArrayToHexString(EcryptRt_);
                                templen = templen + EcryptRt_.Length * 8;
                            }                            
                            break; 
                        case 0x05:
                            if (RtCode == 0x00)
                            {
                                // Works like the encryption block: everything after the result
                                // byte is taken as the decrypted data, and the cursor moves to the
                                // end.
                                DecryptRt_ = new byte[cData.Length - templen / 8];
                                System.Array.Copy(cData, templen / 8, DecryptRt_, 0, DecryptRt_.Length);
                                SDecryptRt_ = Util.ConvertByteArrayToHexString(DecryptRt_);
                                templen = templen + DecryptRt_.Length * 8;
                            }        
                            break;
                        case 0x01: break;
                        case 0x02: break;
                        default: break;
                    }
                }
                // RtCode is overwritten on every pass, so RtMsg reflects the result byte of the
                // last block in the reply.
                if (Rtcode.ContainsKey(RtCode))
                {
                    RtMsg = Rtcode[RtCode];
                }
            }
        }
    }
}
