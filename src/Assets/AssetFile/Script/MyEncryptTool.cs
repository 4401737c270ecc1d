/*
 * Turns strings into Base64 blobs made of a random 16-byte IV, AES-CBC ciphertext and a 32-byte
 * HMAC-SHA256 tag, and reverses that layout after checking the tag. The one-argument overloads use
 * the class key, and both directions derive the tag key by hashing the same key bytes with
 * SHA-256.
 */
using System;
using System.Linq;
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
    /// 加密（CBC，随机IV在前，HMAC-SHA256在后）
    /// </summary>
    public static string Encrypt(string content, string k)
    {
        byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(k);

        RijndaelManaged rijn = new RijndaelManaged();
        // The UTF-8 byte length of k must be a legal AES key size (16, 24 or 32), or this setter
        // throws; Encrypt does not catch it.
        rijn.Key = byteKey;
        rijn.Mode = CipherMode.CBC;
        rijn.Padding = PaddingMode.PKCS7;
        rijn.GenerateIV();

        ICryptoTransform ct = rijn.CreateEncryptor();
        byte[] str = Encoding.UTF8.GetBytes(content);
        byte[] result = rijn.IV.Concat(ct.TransformFinalBlock(str, 0, str.Length)).ToArray();
        // Example: 5 bytes of content pad to 16, giving 16+16+32 = 64 bytes and 88 Base64
        // characters.
        result = result.Concat(new HMACSHA256(SHA256.Create().ComputeHash(byteKey)).ComputeHash(result)).ToArray();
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
            rijn.Mode = CipherMode.CBC;
            rijn.Padding = PaddingMode.PKCS7;

            byte[] str = Convert.FromBase64String(content);
            byte[] mac = new HMACSHA256(SHA256.Create().ComputeHash(byteKey)).ComputeHash(str, 0, str.Length - 32);
            int diff = 0;
            // Every tag byte is compared and the differences are ORed together, so the loop never
            // exits early.
            for (int i = 0; i < mac.Length; i++)
            {
                diff |= mac[i] ^ str[str.Length - 32 + i];
            }
            if (diff != 0)
            {
                throw new CryptographicException("密文校验失败");
            }
            rijn.IV = str.Take(16).ToArray();
            ICryptoTransform ct = rijn.CreateDecryptor();
            // The ciphertext starts after the 16-byte IV and stops before the 32-byte tag, so its
            // length is the total minus 48.
            byte[] result = ct.TransformFinalBlock(str, 16, str.Length - 48);
            return System.Text.Encoding.UTF8.GetString(result);
        }
        catch (Exception e)
        {
            // Bad Base64, a wrong key size, a tag mismatch and bad padding all end here, so an
            // empty result can mean failure.
            Debug.Log(e.Message);
        }
        return string.Empty;
    }
}
