/*
 * Symmetric DES helpers for strings. Encrypt turns the text into UTF-8 bytes, encrypts them and
 * returns Base64; Decrypt reverses those steps. Both use the same string as key and IV.
 */
using System;
using System.Security.Cryptography;
using System.Text;

//===============================
public static class Common
{
    public static string Encrypt(string pToEncrypt, string sKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        byte[] inputByteArray = Encoding.UTF8.GetBytes(pToEncrypt);
        // DES needs an 8-byte key and IV, so sKey must be 8 ASCII characters or the assignment
        // throws.
        des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
        des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);

        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        // FlushFinalBlock writes the padded last block; without it, the output would be truncated.
        cs.FlushFinalBlock();
        byte[] cipherBytes = ms.ToArray();

        return Convert.ToBase64String(cipherBytes, 0, cipherBytes.Length);


    }


    public static string Decrypt(string pToDecrypt, string sKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        // Input must be Base64 produced by Encrypt with the same key; otherwise decoding or
        // unpadding fails.
        byte[] inputByteArray = Convert.FromBase64String(pToDecrypt);
        des.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
        des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);

        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        cs.FlushFinalBlock();
        return Encoding.UTF8.GetString(ms.ToArray());
    }

}
