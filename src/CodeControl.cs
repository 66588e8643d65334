/*
 * Unlocks items with a per-device code instead of a store payment. Init supplies the prefix
 * length, a secret key and the cipher key string; AddData derives each item's device-bound key and
 * marks it owned when PlayerPrefs already holds the matching code; Pay(id, code) checks a typed
 * code against the same derivation and, on a match, saves it and reports success through the
 * inherited callback. Init must run before AddData, because BuildKey and Encode read the values it
 * sets.
 */
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class CodeControl : PayControl
{
    /// <summary>
    /// Maps letters to digits by their position along each keyboard row, so BuildKey can turn
    /// letters of the device code into digits; characters outside the table are skipped.
    /// </summary>
    private static Dictionary<string, string> CharToInt = new Dictionary<string, string>
    {
        {"q", "0"},
        {"w", "1"},
        {"e", "2"},
        {"r", "3"},
        {"t", "4"},
        {"y", "5"},
        {"u", "6"},
        {"i", "7"},
        {"o", "8"},
        {"p", "9"},

        {"a", "0"},
        {"s", "1"},
        {"d", "2"},
        {"f", "3"},
        {"g", "4"},
        {"h", "5"},
        {"j", "6"},
        {"k", "7"},
        {"l", "8"},
        {"z", "9"},

        {"x", "0"},
        {"c", "1"},
        {"v", "2"},
        {"b", "3"},
        {"n", "4"},
        {"m", "5"},
    };

    private int _random_size;

    private string _secret_key;

    private string _encrypt_str;

    private void Awake()
    {
        this._random_size = 0;

        this._secret_key = "";

        this._encrypt_str = "";
    }

    public void Init(int random_size, string secret_key, string encrypt_str)
    {
        this.Init();

        this._random_size = random_size;

        this._secret_key = secret_key;

        this._encrypt_str = encrypt_str;
    }

    /// <summary>
    /// The code-less overload always reports PayError, because an item here is unlocked only
    /// through Pay(id, code).
    /// </summary>
    public override void Pay(int id)
    {
        this.DoCallback(id, PayResult.PayError);
    }

    public void Pay(int id, string code)
    {
        PayData data = this.GetData(id);

        if(null == data)
        {
            this.DoCallback(id, PayResult.PayError);

            return;
        }

        // Ordinal, case-sensitive match against the 32-character lowercase hex digest from Encode.
        if(code == this.Encode(data.PayKey))
        {
            PlayerPrefs.SetString(data.SaveKey, code);

            PlayerPrefs.Save();

            data.Count = 1;

            this.DoCallback(id, PayResult.Success);
        }
        else
        {
            this.DoCallback(id, PayResult.PayError);
        }
    }

    public override void AddData(int id, string save_key, string pay_key)
    {
        int count = 0;

        string uk = this.BuildKey(pay_key);

        // Only a stored value equal to this device's digest marks the item as owned (count 1);
        // anything else leaves it at 0.
        if(PlayerPrefs.GetString(save_key) == this.Encode(uk))
        {
            count = 1;
        }

        PayData data = new PayData(id, count, save_key, uk);

        // Indexing instead of Add lets a repeated id replace the earlier entry.
        this._data_dict[data.ID] = data;
    }

    /// <summary>
    /// Collects digits from the lowercased device code, its own digits first in order and then
    /// mapped letters, until the prefix reaches _random_size minus the pay key length, then appends
    /// the pay key. Example: size 8, pay key "01", device code "a1b2c3d4": digits give "1234", then
    /// a-&gt;0 and b-&gt;3 give "123403", and the result is "12340301".
    /// </summary>
    private string BuildKey(string pay_key)
    {
        int number = 0;

        string str = "";

        StringBuilder sb = new StringBuilder();

        int int_length = this._random_size - pay_key.Length;

        string uc = DeviceTool.UniqueCode().ToLower();

        List<string> charList = new List<string>();

        List<string> numList = new List<string>();

        for(int loop = 0; loop < uc.Length; loop++)
        {
            str = uc[loop].ToString();

            if(int.TryParse(str, out number))
            {
                numList.Add(str);
            }
            else
            {
                charList.Add(str);
            }
        }

        for(int loop = 0; loop < numList.Count; loop++)
        {
            sb.Append(numList[loop]);

            // The check follows the append, so one character is still added when the target is
            // zero or negative; if the device code runs out first, the pay key goes after whatever
            // prefix was built.
            if(sb.Length >= int_length)
            {
                sb.Append(pay_key);

                return sb.ToString();
            }
        }

        for(int loop = 0; loop < charList.Count; loop++)
        {
            str = charList[loop];

            if(CharToInt.ContainsKey(str))
            {
                sb.Append(CharToInt[str]);

                if(sb.Length >= int_length)
                {
                    sb.Append(pay_key);

                    return sb.ToString();
                }
            }
        }

        sb.Append(pay_key);

        return sb.ToString();
    }

    /// <summary>
    /// Interleaves the code with the secret key, appends leftover key characters, AES-encrypts in
    /// ECB mode, and returns the MD5 of the Base64 text as 32 lowercase hex characters.
    /// Interleaving example: code "123" with key "ab" gives "1a2b3"; code "1" with key "abc" gives
    /// "1abc".
    /// </summary>
    private string Encode(string rand_code)
    {
        int loop = 0;

        StringBuilder sb = new StringBuilder();

        // Make Secret Key
        for(loop = 0; loop < rand_code.Length; loop++)
        {
            sb.Append(rand_code[loop]);

            if(this._secret_key.Length > loop)
            {
                sb.Append(this._secret_key[loop]);
            }
        }

        // Append
        for(; loop < this._secret_key.Length; loop++)
        {
            sb.Append(this._secret_key[loop]);
        }

        // These bytes become the cipher Key, not an IV; ECB uses none, and Rijndael accepts only
        // 16, 24 or 32 byte keys, throwing otherwise.
        byte[] IV = Encoding.UTF8.GetBytes(this._encrypt_str);

        byte[] dataByteArray = Encoding.UTF8.GetBytes(sb.ToString());

        // Init AES
        RijndaelManaged rijndael = new RijndaelManaged();

        rijndael.Key = IV;

        rijndael.Mode = CipherMode.ECB;

        rijndael.Padding = PaddingMode.PKCS7;

        // Encode Secret Key
        byte[] transform = rijndael.CreateEncryptor().TransformFinalBlock(dataByteArray, 0, dataByteArray.Length);

        string encrept_str = System.Convert.ToBase64String(transform, 0, transform.Length);

        // MD5 Secret Key
        MD5 md5 = MD5.Create();

        byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(encrept_str));

        sb = new StringBuilder();

        for(loop = 0; loop < data.Length; loop++)
        {
            sb.Append(data[loop].ToString("x2"));
        }

        return sb.ToString();
    }
}
