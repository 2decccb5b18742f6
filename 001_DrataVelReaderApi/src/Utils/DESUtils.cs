using System.Security.Cryptography;

namespace DrataVel.Reader.Api.Utils
{
    public static class DESUtils
    {
        /// <summary>
        /// The 8-byte DES key for tag data. The sources don't hold it: the caller sets it, as with
        /// EncryptionTool.MasterKey.
        /// </summary>
        public static byte[] DES_ECB_DEFAULT_KEY { get; set; }

        /// <summary>
        /// data encrypted with DES in ECB mode under key, PKCS7-padded to whole 8-byte blocks. ECB
        /// uses no iv.
        /// </summary>
        public static byte[] DesEncodeECB(byte[] key, byte[] iv, byte[] data)
        {
            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.ECB;
                return des.CreateEncryptor(key, iv).TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
