/*
 * Encrypts and decrypts text with DES and Base64; the one-argument overloads use the class's fixed
 * key and IV, so only text encrypted with that same pair decrypts through them.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Utils
{
    public static class DesUtil
    {
        private static readonly string DefaultKey = "CHANGEME"; //必须是8位
        private static readonly string DefaultIV = "CHANGEIV";


        public static string DESEncrypt(string data)
        {
            return DESEncrypt(data, DefaultKey, DefaultIV);
        }

        public static string DESDecrypt(string data)
        {
            return DESDecrypt(data, DefaultKey, DefaultIV);
        }

        public static string DESEncrypt(string data, string key, string iv)
        {
            // DES needs an 8-byte key and IV, so each string must encode to exactly 8 UTF-8 bytes
            // or creating the transform throws.
            byte[] byKey = Encoding.UTF8.GetBytes(key);
            byte[] byIV = Encoding.UTF8.GetBytes(iv);

            using (DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cst = new CryptoStream(ms, cryptoProvider.CreateEncryptor(byKey, byIV), CryptoStreamMode.Write))
            using (StreamWriter sw = new StreamWriter(cst, Encoding.UTF8))
            {
                sw.Write(data);
                sw.Flush();
                // The writer is flushed into the crypto stream before FlushFinalBlock pads the
                // last block, which rounds up to whole 8-byte blocks, so 8 plaintext bytes become
                // 16.
                cst.FlushFinalBlock();
                sw.Flush();
                // GetBuffer can be longer than the data written, so only Length bytes are encoded.
                return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
            }
        }

        public static string DESDecrypt(string data, string key, string iv)
        {
            byte[] byKey = Encoding.UTF8.GetBytes(key);
            byte[] byIV = Encoding.UTF8.GetBytes(iv);

            byte[] byEnc;
            try
            {
                byEnc = Convert.FromBase64String(data);
            }
            catch
            {
                // Text that is not valid Base64 yields null instead of an exception.
                return null;
            }

            using (DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream(byEnc))
            using (CryptoStream cst = new CryptoStream(ms, cryptoProvider.CreateDecryptor(byKey, byIV), CryptoStreamMode.Read))
            using (StreamReader sr = new StreamReader(cst, Encoding.UTF8))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
