using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 加密工具: MD5 digests for request tokens, and Rijndael (AES, ECB, PKCS7, base64 text) for the
/// files the game writes and reads back itself. The key text is cut or zero-padded to 32 bytes.
/// </summary>
public static class SecretTool
{
    public static string Md5Encrypt(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in data)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public static string RijndaelEncrypt(string data, string key)
    {
        using (Aes aes = Create(key))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            byte[] result = aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
            return Convert.ToBase64String(result);
        }
    }

    public static string RijndaelDecrypt(string data, string key)
    {
        using (Aes aes = Create(key))
        {
            byte[] bytes = Convert.FromBase64String(data);
            byte[] result = aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length);
            return Encoding.UTF8.GetString(result);
        }
    }

    private static Aes Create(string key)
    {
        byte[] raw = Encoding.UTF8.GetBytes(key);
        byte[] bytes = new byte[32];
        Array.Copy(raw, bytes, Math.Min(raw.Length, bytes.Length));
        Aes aes = Aes.Create();
        aes.Key = bytes;
        aes.Mode = CipherMode.ECB;
        aes.Padding = PaddingMode.PKCS7;
        return aes;
    }
}
