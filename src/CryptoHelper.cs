/*
 * Generates random strings and performs AES encryption and decryption of byte arrays through
 * stateless static calls. Each cipher method builds a fresh RijndaelManaged with 128-bit blocks
 * and PKCS7 padding, derives the key and IV from its arguments, and runs one TransformFinalBlock
 * over the whole input. A CBC encrypt method's output decrypts with the matching decrypt method
 * only when the same key bytes and IV are supplied.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class CryptoHelper
{
  /// <summary>
  /// The alphabet is customChars followed by each enabled built-in set, in the order digits,
  /// lowercase, uppercase, symbols. A length of 0 or less skips the loop and returns null rather
  /// than an empty string.
  /// </summary>
  public static string GenerateRandomString(
    int length = 16,
    string customChars = "",
    bool useDigits = true,
    bool useLowercase = true,
    bool useUppercase = true,
    bool useSymbols = false)
  {
    byte[] data = new byte[4];
    RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
    string str = null;
    string chars = customChars;
    if (useDigits)
      chars += "0123456789";
    if (useLowercase)
      chars += "abcdefghijklmnopqrstuvwxyz";
    if (useUppercase)
      chars += "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    if (useSymbols)
      chars += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~";
    for (int i = 0; i < length; ++i)
    {
      rng.GetBytes(data);
      // Each character uses a fresh 4-byte random value taken modulo the alphabet size. With the
      // defaults the alphabet has 62 characters, so a value of 100 gives index 38, which is 'C'.
      // An empty alphabet makes the modulo throw DivideByZeroException.
      str += chars.Substring((int) (BitConverter.ToUInt32(data, 0) % (uint) chars.Length), 1);
    }
    rng.Dispose();
    return str;
  }

  /// <summary>
  /// The key string is UTF-8 encoded and fitted into a 16-byte AES-128 key. Longer encodings keep
  /// only their first 16 bytes and shorter ones are zero-padded, so "secret" becomes 6 bytes plus
  /// 10 zeros. The IV string must encode to exactly 16 bytes, as the 16-space default does, or the
  /// IV assignment throws. PKCS7 always adds padding, so 20 input bytes give 32 and 16 also give
  /// 32.
  /// </summary>
  public static byte[] EncryptAesWithTextKey(
    byte[] data,
    string key,
    string iv = "                ")
  {
    RijndaelManaged rijndaelManaged = new RijndaelManaged();
    rijndaelManaged.Mode = CipherMode.CBC;
    rijndaelManaged.Padding = PaddingMode.PKCS7;
    rijndaelManaged.KeySize = 128;
    rijndaelManaged.BlockSize = 128;
    byte[] bytes = Encoding.UTF8.GetBytes(key);
    byte[] keyBytes = new byte[16];
    int length = bytes.Length;
    if (length > keyBytes.Length)
      length = keyBytes.Length;
    Array.Copy(bytes, keyBytes, length);
    rijndaelManaged.Key = keyBytes;
    rijndaelManaged.IV = Encoding.UTF8.GetBytes(iv);
    return rijndaelManaged.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
  }

  /// <summary>
  /// Fits the raw key to 16 bytes by the same truncate-or-zero-pad rule. Passing
  /// Encoding.UTF8.GetBytes(k) here gives the same ciphertext as EncryptAesWithTextKey with k.
  /// </summary>
  public static byte[] EncryptAesWithByteKey(
    byte[] data,
    byte[] key,
    string iv = "                ")
  {
    RijndaelManaged rijndaelManaged = new RijndaelManaged();
    rijndaelManaged.Mode = CipherMode.CBC;
    rijndaelManaged.Padding = PaddingMode.PKCS7;
    rijndaelManaged.KeySize = 128;
    rijndaelManaged.BlockSize = 128;
    byte[] keyBytes = new byte[16];
    int length = key.Length;
    if (length > keyBytes.Length)
      length = keyBytes.Length;
    Array.Copy(key, keyBytes, length);
    rijndaelManaged.Key = keyBytes;
    rijndaelManaged.IV = Encoding.UTF8.GetBytes(iv);
    return rijndaelManaged.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
  }

  /// <summary>
  /// Reverses EncryptAesWithTextKey for the same key string and IV. Two keys that share their first
  /// 16 UTF-8 bytes decrypt alike. A wrong key or truncated input typically fails the padding check
  /// with a CryptographicException, while a wrong IV alone corrupts only the first 16 output bytes.
  /// </summary>
  public static byte[] DecryptAesWithTextKey(
    byte[] data,
    string key,
    string iv = "                ")
  {
    RijndaelManaged rijndaelManaged = new RijndaelManaged();
    rijndaelManaged.Mode = CipherMode.CBC;
    rijndaelManaged.Padding = PaddingMode.PKCS7;
    rijndaelManaged.KeySize = 128;
    rijndaelManaged.BlockSize = 128;
    byte[] bytes = Encoding.UTF8.GetBytes(key);
    byte[] keyBytes = new byte[16];
    int length = bytes.Length;
    if (length > keyBytes.Length)
      length = keyBytes.Length;
    Array.Copy(bytes, keyBytes, length);
    rijndaelManaged.Key = keyBytes;
    byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
    rijndaelManaged.IV = ivBytes;
    return rijndaelManaged.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
  }

  public static byte[] DecryptAesWithByteKey(
    byte[] data,
    byte[] key,
    string iv = "                ")
  {
    RijndaelManaged rijndaelManaged = new RijndaelManaged();
    rijndaelManaged.Mode = CipherMode.CBC;
    rijndaelManaged.Padding = PaddingMode.PKCS7;
    rijndaelManaged.KeySize = 128;
    rijndaelManaged.BlockSize = 128;
    byte[] keyBytes = new byte[16];
    int length = key.Length;
    if (length > keyBytes.Length)
      length = keyBytes.Length;
    Array.Copy(key, keyBytes, length);
    rijndaelManaged.Key = keyBytes;
    byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
    rijndaelManaged.IV = ivBytes;
    return rijndaelManaged.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
  }

  /// <summary>
  /// The IV is taken as raw bytes and must be exactly 16 long; the key is still truncated or
  /// zero-padded to 16.
  /// </summary>
  public static byte[] DecryptAesWithByteKeyAndIv(byte[] data, byte[] key, byte[] iv)
  {
    RijndaelManaged rijndaelManaged = new RijndaelManaged();
    rijndaelManaged.Mode = CipherMode.CBC;
    rijndaelManaged.Padding = PaddingMode.PKCS7;
    rijndaelManaged.KeySize = 128;
    rijndaelManaged.BlockSize = 128;
    byte[] keyBytes = new byte[16];
    int length = key.Length;
    if (length > keyBytes.Length)
      length = keyBytes.Length;
    Array.Copy(key, keyBytes, length);
    rijndaelManaged.Key = keyBytes;
    rijndaelManaged.IV = iv;
    return rijndaelManaged.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
  }

  /// <summary>
  /// The key is used unaltered, so its length must be 16, 24 or 32 bytes, and that length sets the
  /// key size. ECB takes no IV.
  /// </summary>
  public static byte[] DecryptAesEcb(byte[] data, byte[] key)
  {
    RijndaelManaged rijndaelManaged = new RijndaelManaged();
    rijndaelManaged.Key = key;
    rijndaelManaged.Mode = CipherMode.ECB;
    rijndaelManaged.Padding = PaddingMode.PKCS7;
    return rijndaelManaged.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
  }
}
