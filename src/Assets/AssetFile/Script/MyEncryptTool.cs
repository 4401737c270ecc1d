/*
 * Encrypts strings to Base64 text and decrypts them back, using Rijndael in ECB mode with PKCS7
 * padding and either a caller-given key or the class-wide default. The key string is turned into
 * bytes with UTF-8, so its byte length decides the key size. Encryption lets exceptions escape,
 * while decryption logs any failure and yields an empty string.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System.Data;
using Mono.Data.Sqlite;

public class MyEncryptTool
{
    private static string key = "YOUR_32_BYTE_ENCRYPTION_KEY_HERE";
    /// <summary>
    /// 加密
    /// </summary>
    public static string Encrypt(string content)
    {
        return Encrypt(content, key);
    }

    /// <summary>
    /// 加密
    /// </summary>
    public static string Encrypt(string content, string k)
    {
        byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(k);

        RijndaelManaged rijn = new RijndaelManaged();
        rijn.Key = byteKey;
        rijn.Mode = CipherMode.ECB;
        rijn.Padding = PaddingMode.PKCS7;

        ICryptoTransform ct = rijn.CreateEncryptor();
        byte[] str = Encoding.UTF8.GetBytes(content);
        // PKCS7 always pads to whole 16-byte blocks, so a 5-byte input gives 16 bytes and an empty
        // string still gives 16.
        byte[] result = ct.TransformFinalBlock(str, 0, str.Length);
        return Convert.ToBase64String(result, 0, result.Length); ;
    }

    /// <summary>
    /// 解密
    /// </summary>
    public static string Decipher(string content)
    {
        return Decipher(content, key);
    }

    /// <summary>
    /// 解密
    /// </summary>
    public static string Decipher(string content, string k)
    {
        try
        {
            byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(k);

            RijndaelManaged rijn = new RijndaelManaged();
            rijn.Key = byteKey;
            rijn.Mode = CipherMode.ECB;
            rijn.Padding = PaddingMode.PKCS7;

            ICryptoTransform ct = rijn.CreateDecryptor();
            // Malformed Base64 or a wrong key throws here or on the next line, and the catch below
            // turns either into an empty result.
            byte[] str = Convert.FromBase64String(content);
            byte[] result = ct.TransformFinalBlock(str, 0, str.Length);
            return System.Text.Encoding.UTF8.GetString(result);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        return string.Empty;
    }
}
