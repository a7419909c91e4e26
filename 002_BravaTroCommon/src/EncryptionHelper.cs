/*
 * Encrypts and decrypts whole files with Rijndael at a 256-bit key, streaming 1 MB chunks through
 * a CryptoStream and reporting percentage progress. Both directions build their cipher through
 * CreateRijndael with the same static IV, so a file decrypts only with the key that encrypted it.
 * GenerateKey supplies 32 random bytes for that key. The SHA-512 helpers hash a file, a byte array
 * or the UTF-8 bytes of a string.
 */
namespace BravaTro.Common
{
  using System;
  using System.Text;
  using System.Security.Cryptography;
  using System.IO;
  using Microsoft.Expression.Encoder;

  /// <summary>
  /// Az AES titkositas segéd osztálya.
  /// </summary>
  public class EncryptionHelper
  {
    /// <summary>
    /// Shared generator, used only by GenerateKey.
    /// </summary>
    static RandomNumberGenerator rand = new RNGCryptoServiceProvider();


    // Fixed IV
    private static byte[] IV = {  0x38, 0xfb, 0xd4, 0x7a, 0x81, 0x01, 0x5e, 0x13, 
                                  0x51, 0x0c, 0x0c, 0x2d, 0xde, 0xe8, 0xdb, 0xbf 
                               };

    /// <summary>Generate a new AES key
    /// </summary>
    /// <returns></returns>
    public static byte[] GenerateKey()
    {
      // 32 bytes fits the 256-bit KeySize set in CreateRijndael.
      var array = new byte[32]; // 256 bit
      rand.GetBytes(array);
      return array;
    }

    /// <summary>Encrypt a file</summary>
    /// <param name="key"></param>
    /// <param name="inputFile"></param>
    /// <param name="outputFile"></param>
    /// <param name="progressEvent">Use null as a value to ignore progress evet generation.</param>
    public static void Encrypt(byte[] key, string inputFile, string outputFile, ProgressEvent progressEvent)
    {
      byte[] buffer = new byte[1024 * 1024]; // 1Mb

      FileStream srcFile = null;
      int retries = 0;

      // The file is shared for read and write so one still held open by a writer can be read; each
      // IOException, a missing file included, waits a second, and the tenth failure throws after
      // about nine seconds of waiting.
      while (srcFile == null)
      {
        try
        {
          srcFile = new FileStream(inputFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }
        catch (IOException ioe)
        {
          retries++;
          if (retries >= 10)
            throw new Exception("10 próbálkozás után sem fértem hozzá a fájlhoz. " + ioe);
          System.Threading.Thread.Sleep(1000);
        }
      }
      using (srcFile)
      using (var destFile = new FileStream(outputFile, FileMode.Create, FileAccess.Write))
      {
        var cryptoStream = new CryptoStream(destFile,
                                             CreateRijndael(key).CreateEncryptor(),
                                             CryptoStreamMode.Write);

        int count = 0;
        long position = 0;
        // Percent is computed in long to avoid overflow: 3 MB read of 10 MB gives 30; an empty
        // file never enters the loop, so no division by zero.
        long sourceLength = new FileInfo(inputFile).Length;
        while ((count = srcFile.Read(buffer, 0, buffer.Length)) != 0)
        {
          cryptoStream.Write(buffer, 0, count);
          position += count;
          if (progressEvent != null)
          {
            progressEvent((int)((position * 100) / sourceLength));
          }
        }
        // Closing the CryptoStream writes the final padded block and must happen before the file
        // stream closes, or the output loses its last block.
        cryptoStream.Close();
        srcFile.Close();
        destFile.Close();
      }
    }

    /// <summary>Decrypt a file</summary>
    /// <param name="key"></param>
    /// <param name="inputFile"></param>
    /// <param name="outputFile"></param>
    public static void Decrypt(byte[] key, string inputFile, string outputFile, ProgressEvent progressEvent)
    {
      byte[] buffer = new byte[1024 * 1024]; // 1Mb

      // No retry here; progress is measured on the ciphertext length, and a wrong key usually
      // surfaces as a padding error when the stream is closed.
      using (FileStream srcFile = new FileStream(inputFile, FileMode.Open, FileAccess.Read))
      using (FileStream destFile = new FileStream(outputFile, FileMode.Create, FileAccess.Write))
      {
        var cryptoStream = new CryptoStream(destFile,
                                            CreateRijndael(key).CreateDecryptor(),
                                            CryptoStreamMode.Write
                                             );

        int count = 0;
        long position = 0;
        long sourceLength = new FileInfo(inputFile).Length;
        while ((count = srcFile.Read(buffer, 0, buffer.Length)) != 0)
        {
          cryptoStream.Write(buffer, 0, count);
          position += count;
          if (progressEvent != null)
          {
            progressEvent((int)((position * 100) / sourceLength));
          }
        }
        cryptoStream.Close();
        srcFile.Close();
        destFile.Close();
      }
    }

    /// <summary>Generate SHA512 hash over a file
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static byte[] GetShaHash(string fileName)
    {
      using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
          return SHA512.Create().ComputeHash(fileStream);
      }
    }

    /// <summary>Generate SHA512 hash for a string
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string GetPasswordHash(string input)
    {
      // The 64-byte digest becomes an 88-character Base64 string.
      UTF8Encoding encoder = new UTF8Encoding();
      return Convert.ToBase64String(SHA512.Create()
                                        .ComputeHash(encoder.GetBytes(input))
                                   );
    }

    /// <summary>
    /// With a null key the instance keeps a key of its own choosing, which this class never
    /// exposes.
    /// </summary>
    private static SymmetricAlgorithm CreateRijndael(byte[] key)
    {
      // Create an instance of the Rijndael class
      SymmetricAlgorithm sa = Rijndael.Create();

      // Set before Key, because changing KeySize afterwards would discard the assigned key.
      sa.KeySize = 256;  // 32 bytes
      if (key != null)
        sa.Key = key;

      sa.IV = IV;
      sa.Padding = PaddingMode.PKCS7;

      return sa;
    }

    /// <summary>
    /// The stream is opened read-only over the caller's array.
    /// </summary>
    public static byte[] GetShaHash(byte[] buffer)
    {
      using (var ms = new MemoryStream(buffer, false))
      {
          return SHA512.Create().ComputeHash(ms);
      }
    }

  }
}
