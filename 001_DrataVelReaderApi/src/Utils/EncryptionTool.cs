/*
 * Derives a device password from a 24-character string. GetPassword checks the length and calls
 * Encrypt. Encrypt runs the UTF-8 text through Triple DES in CBC mode with PKCS7 padding, using
 * the static MasterKey and Vector, and returns the Base64 text of the ciphertext as ASCII bytes.
 * GetPassword then hex-encodes those bytes and keeps the first and last eight characters around a
 * fixed middle segment. The key and vector are process-wide static state, so setting MasterKey or
 * Vector changes every later result.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DrataVel.Reader.Api.Utils
{
    /// <summary>
    /// 密文工具类,可以产生设备密码
    /// </summary>
    public class EncryptionTool
    {
        private static string _masterKey = "<MASTER_KEY>";
        private static string _vector = "<VECTOR>";

        /// <summary>
        /// 24位的主秘钥，系统产品使用前会被注入主秘钥
        /// </summary>
        public static string MasterKey
        {
            get { return _masterKey; }
            set { _masterKey = value; }
        }

        /// <summary>
        /// 8位加密向量
        /// </summary>
        public static string Vector
        {
            get { return _vector; }
            set { _vector = value; }
        }
        public EncryptionTool() { }

        /// <summary>
        /// Returns null for null or empty input. For a 24-byte input, PKCS7 adds a full 8-byte
        /// block, giving 32 bytes of ciphertext and 44 Base64 characters.
        /// </summary>
        private static byte[] Encrypt(string source)
        {
            if (string.IsNullOrEmpty(source))
            {

                return null;
            }
            try
            {
                byte[] sourceByte = Encoding.GetEncoding("UTF-8").GetBytes(source);
                //加密字符串
                byte[] tempKey = Encoding.Default.GetBytes(_masterKey);
                byte[] tempVector = Encoding.GetEncoding("UTF-8").GetBytes(_vector);
                MemoryStream msEncrypt = new MemoryStream();
                TripleDESCryptoServiceProvider sendDes = new TripleDESCryptoServiceProvider();
                sendDes.Mode = CipherMode.CBC;
                sendDes.Padding = PaddingMode.PKCS7;
                CryptoStream csEncrypt = new CryptoStream(msEncrypt, sendDes.CreateEncryptor(tempKey, tempVector), CryptoStreamMode.Write);

                csEncrypt.Write(sourceByte, 0, sourceByte.Length);
                // Writes the padded final block; without it ToArray would miss the last ciphertext
                // block.
                csEncrypt.FlushFinalBlock();
                byte[] zipEncryptData = msEncrypt.ToArray();
                csEncrypt.Close();
                msEncrypt.Close();
                String base64Str = Convert.ToBase64String(zipEncryptData);
                byte[] resultData = Encoding.ASCII.GetBytes(base64Str);
                return resultData;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
        public static string GetPassword(string paramString)
        {
            try
            {
                // Only strings of exactly 24 characters are accepted. Anything else, including
                // null, yields null.
                if (string.IsNullOrEmpty(paramString) || paramString.Length != 24)
                    return null;
                byte[] arrayOfByte = Encrypt(paramString);
                String str = "";
                String str2 = Util.BytesToHexString(arrayOfByte);
                // The result is 8 + 16 + 8 = 32 characters: the first eight hex characters, the
                // fixed segment, then the last eight.
                str += str2.Substring(0, 8);
                str = str + "03BEA20A26B44E96" + str2.Substring(str2.Length - 8, 8);

                return str;
            }
            catch
            {
                return null;
            }
        }
    }
}
