/*
 * Converts strings to and from Base64 Triple DES ciphertext for AccountController. Encryption
 * UTF-8-encodes the text, encrypts it with the fixed KEY and IV through a CryptoStream over a
 * MemoryStream, and Base64-encodes the result. Decryption reverses each step with the same key and
 * IV, so only text produced by Encryption round-trips. Null or empty input yields an empty string
 * in both directions.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace STOAccountInfo.Utilities
{
    /// <summary>
    /// The raw UTF-8 bytes of KEY and IV go straight to CreateEncryptor and CreateDecryptor, so KEY
    /// must encode to 16 or 24 bytes and IV to 8; changing either makes previously saved values
    /// undecryptable.
    /// </summary>
    class CryptoManager
    {
        //3DES鍵
        private const string KEY = "REPLACE_WITH_24CHAR_KEY!";

        //3DES初期化ベクトル
        private const string IV = "SendToSF";

        /// <summary>
        /// プライベートデフォルトコンストラクタ(インスタンス生成禁止)
        /// </summary>
        private CryptoManager()
        {
        }

        /// <summary>
        /// 暗号化
        /// </summary>
        /// <param name="encryptString">暗号化対象文字列</param>
        /// <returns>暗号化文字列</returns>
        public static string Encryption(string encryptString)
        {
            //暗号化対象文字列がカラ文字の場合はカラ文字を返す
            if (string.IsNullOrEmpty(encryptString))
            {
                // Null is returned as an empty string, so a null input never comes back as null
                // after a round trip.
                return string.Empty;
            }

            //3DES鍵を取得
            byte[] key = System.Text.Encoding.UTF8.GetBytes(KEY);

            //3DES初期化ベクトルを取得
            byte[] iv = System.Text.Encoding.UTF8.GetBytes(IV);

            //暗号化対象文字列のバイトを取得
            byte[] encByte = System.Text.Encoding.UTF8.GetBytes(encryptString);

            //Triple DESを取得
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

            //メモリストリームを取得
            MemoryStream memStr = new MemoryStream();

            //暗号ストリームを取得
            CryptoStream crypStr = new CryptoStream(memStr, tdes.CreateEncryptor(key, iv), CryptoStreamMode.Write);

            //暗号出力
            crypStr.Write(encByte, 0, encByte.Length);
            // FlushFinalBlock writes the last block with default PKCS7 padding in CBC mode, and it
            // must run before ToArray. Padding is always added, so a 5-byte input gives 8 bytes,
            // an 8-byte input gives 16, and 8 bytes become 12 Base64 characters.
            crypStr.FlushFinalBlock();

            //暗号化後文字列を生成し、返却する
            return Convert.ToBase64String(memStr.ToArray());
        }

        /// <summary>
        /// 複号化
        /// </summary>
        /// <param name="decryptString">複号化文字列</param>
        /// <returns>複号化後文字列</returns>
        public static string Decryption(string decryptString)
        {
            //複号化対象文字列がカラ文字の場合はカラ文字を返す
            if (string.IsNullOrEmpty(decryptString))
            {
                // An empty or null value from the file decrypts to an empty string without
                // touching Base64 or the cipher.
                return string.Empty;
            }

            //3DES鍵を取得
            byte[] key = System.Text.Encoding.UTF8.GetBytes(KEY);

            //3DES初期化ベクトルを取得
            byte[] iv = System.Text.Encoding.UTF8.GetBytes(IV);

            //複号化対象文字列を復号化する
            byte[] decByte = Convert.FromBase64String(decryptString);

            //Triple DESを取得
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

            //メモリストリームを取得
            MemoryStream memStr = new MemoryStream();

            //暗号ストリームを取得
            CryptoStream crypStr = new CryptoStream(memStr, tdes.CreateDecryptor(key, iv), CryptoStreamMode.Write);

            //複号化処理
            crypStr.Write(decByte, 0, decByte.Length);
            // FromBase64String throws FormatException on non-Base64 input, and here padding
            // removal may throw CryptographicException for a wrong key or damaged data; neither is
            // caught in this class.
            crypStr.FlushFinalBlock();

            //バイトから文字列に変換し、返却する
            return System.Text.Encoding.UTF8.GetString(memStr.ToArray());
        }
    }
}
