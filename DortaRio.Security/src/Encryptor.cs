using System;
using System.Runtime;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Configuration;
namespace DortaRio.Security
{
	/// <summary>
	/// Class encapsulates encryption functionality into a simple to use manner.
	/// </summary>
  public class Encryptor
  {
    #region Constructor
    /// <summary>
    /// Only static members are used, and the private constructor prevents instances.
    /// </summary>
    private Encryptor()
    {}
    #endregion

    #region Static Methods

    /// <summary>
    /// Encrypts the data using a symmetric algorithm given a key. 
    /// </summary>
    /// <param name="key">Key to use in the encryption</param>
    /// <param name="IV">Initialization vector to use</param>
    /// <param name="dataToEncrypt">Data to be encrypted</param>
    /// <returns>encrypted data as a string</returns>
    public static string Encrypt(string key, string IV, string dataToEncrypt)
    {
      //- truncate key if to long
      key = key.Substring(0, key.Length>16?16:key.Length);
      // Key and IV are cut to at most 16 characters and then left-padded with spaces to
      // BlockSize/8, which is 16 for the default 128-bit block. For example, key "abc" becomes 13
      // spaces followed by "abc", and two keys that share their first 16 characters give the same
      // key. Characters outside ASCII become '?' in key, IV and data alike.
      IV = IV.Substring(0, IV.Length>16?16:IV.Length);

      //- the difference must be 8*n, but we want 128 bits which is 16 chars, so pick 1 larger than that
      if(key.Length>48)
      {
        throw new ArgumentException("Length of Encryption Key cannot exceed 48 characters");
      }
      if(key.Length>48)
      {
        throw new ArgumentException("Length of Encryption IV cannot exceed 48 characters");
      }
      //- create the encryption container
      Rijndael cryptAlgo = Rijndael.Create();

      //- convert the input data to encrypt to byte array
      byte[] dataToEncryptBytes = System.Text.Encoding.ASCII.GetBytes(dataToEncrypt);

      //- convert the provided key to a byte array, and multiply out its length to be n*8 equal to the block size
      byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(key.PadLeft(cryptAlgo.BlockSize/8));

      //- convert the provide initialization vector to a byte array, and multiply out its length
      // to be n*8 equal to block size
      byte[] IVBytes = System.Text.Encoding.ASCII.GetBytes(IV.PadLeft(cryptAlgo.BlockSize/8));

      //- create a memory stream to hold our encrypted data
      //- return from this when we are done
      MemoryStream lMemStream = new MemoryStream();

      //- create a friggin transform to go to and fro base64
      ICryptoTransform transform = new ToBase64Transform();

      //- create an out going stream with the encryptor algo
      //- encrypting will cause writes to lMemStream
      CryptoStream encryptBase64Stream = new CryptoStream( lMemStream , transform , CryptoStreamMode.Write );

      //- to ICryptOut stream, which we enter with a bunch of text to encrypt,
      // we introduce the encryption algorithm to use given key and IV
      CryptoStream encryptStream = new CryptoStream( encryptBase64Stream, cryptAlgo.CreateEncryptor(keyBytes,IVBytes), CryptoStreamMode.Write );
      
      //- enter bytes of data to encrypt into the stream, putting through the series of
      // transforms (cryptAlgo) to form encrypted data
      encryptStream.Write( dataToEncryptBytes, 0, dataToEncryptBytes.Length );

      //- flush it
      encryptStream.FlushFinalBlock();

      //- our lMemStream now has the encrypted data in it 
      //- rip it back out... into byte array
      byte[] encryptedData = new Byte[lMemStream.Length];
      // Rewind first, because after writing the position sits at the end and Read would return
      // nothing.
      lMemStream.Position = 0;
      // The output is Base64 text, so decoding it as ASCII loses nothing. For example, 5 bytes of
      // plaintext pad to one 16-byte block, which gives 24 Base64 characters.
      lMemStream.Read(encryptedData, 0, (int) lMemStream.Length);

      //- return the bytes to a string
      return Encoding.ASCII.GetString(encryptedData);
    }

    /// <summary>
    /// Encrypt given pre supplied application key. Needed when using configuration settings classes to persist data.
    /// </summary>
    /// <param name="IV">initialization vector</param>
    /// <param name="dataToEncrypt">data to be encrypted</param>
    /// <returns>encrypted data</returns>
    public static string Encrypt(string IV, string dataToEncrypt)
    {
      string key="";
      //- get the key from the application config file 
      key = ConfigurationSettings.AppSettings["security.encryption.privatekey"];
      // When the setting is absent, this throws a SecurityException naming the machine instead of
      // going on without a key.
      if(key ==null)
      {
        throw new System.Security.SecurityException("Default encryption key is not configured on " + Environment.MachineName);
      }
      // The configured key goes through the same truncation and padding, so only its first 16
      // characters matter.
      return Encrypt(key,IV,dataToEncrypt);
    }

    /// <summary>
    /// Decrypts the data given key, initialization vector, and data to decrypt.
    /// </summary>
    /// <param name="key">key to use in the decryption</param>
    /// <param name="IV">initialization vector to use</param>
    /// <param name="dataToDecrypt">data to be decrypted</param>
    /// <returns>data which has been decrypted</returns>
    public static string Decrypt(string key, string IV, string dataToDecrypt)
    {
      //- truncate key if to long
      key = key.Substring(0, key.Length>16?16:key.Length);
      // Truncation and padding must match Encrypt exactly, or the derived key and IV differ and
      // the final block cannot be unpadded.
      IV = IV.Substring(0, IV.Length>16?16:IV.Length);

      //- the difference must be 8*n, but we want 128 bits which is 16 chars, so pick 1 larger than that
      if(key.Length>48)
      {
        throw new ArgumentException("Length of Decryption Key cannot exceed 48 characters");
      }
      if(key.Length>48)
      {
        throw new ArgumentException("Length of Decryption IV cannot exceed 48 characters");
      }
      //- Before we can decrypt, we need:
      //- the symmetric encryptor
      Rijndael symEncryptor = Rijndael.Create();

      //- the data to decrypt, loaded into bytes
      byte[] dataToDecryptBytes = System.Text.Encoding.ASCII.GetBytes(dataToDecrypt);

      //- key padded with block size to length of appropriate block size
      byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(key.PadLeft(symEncryptor.BlockSize/8));

      //- initialized vector bytes padded correctly
      byte[] IVBytes = System.Text.Encoding.ASCII.GetBytes(IV.PadLeft(symEncryptor.BlockSize/8));

      //- memory stream is output target
      MemoryStream lMemStream = new MemoryStream();

      //- need to backtrack forward base64 
      //- create a stupid transform
      CryptoStream decryptStream = new CryptoStream(lMemStream, symEncryptor.CreateDecryptor(keyBytes,IVBytes), CryptoStreamMode.Write );

      //- need to handle base64 transform... ok add nother cryptostream?? oh yeah, snap even prettier
      ICryptoTransform transform = new FromBase64Transform();

      // Order is reversed from Encrypt. Base64 text is decoded first, then the bytes go to the
      // decryptor, which writes plaintext into lMemStream.
      CryptoStream convertBase64Stream = new CryptoStream( decryptStream, transform, CryptoStreamMode.Write );

      convertBase64Stream.Write(dataToDecryptBytes, 0, dataToDecryptBytes.Length);

      // Flushing the outer stream also finishes the inner decryptor and strips padding. A wrong
      // key, wrong IV or altered data usually surfaces here as a CryptographicException.
      convertBase64Stream.FlushFinalBlock();

      //- lMemStream is now all fat and fluffy with decrypted goodness, bathe in it
      byte[] decryptedData = new Byte[lMemStream.Length];
      // Rewind before reading, for the same reason as in Encrypt.
      lMemStream.Position = 0;
      lMemStream.Read(decryptedData, 0, (int) lMemStream.Length);

      // ASCII matches the encoding used by Encrypt, so only 7-bit text survives a round trip
      // unchanged.
      string v = System.Text.Encoding.ASCII.GetString(decryptedData);
      return v;
    }
        
    /// <summary>
    /// Decrypt given pre supplied application key. Needed when using configuration settings classes to persist data.
    /// </summary>
    /// <param name="IV">initialization vector</param>
    /// <param name="dataToDecrypt">data to be encrypted</param>
    /// <returns>decrypted data</returns>
    public static string Decrypt(string IV, string dataToDecrypt)
    {
      string key="";
      //- get the key from the application config file 
      key = ConfigurationSettings.AppSettings["security.encryption.privatekey"];
      // When the setting is absent, this throws a SecurityException naming the machine, as in
      // Encrypt.
      if(key ==null)
      {
        throw new System.Security.SecurityException("Default encryption key is not configured on " + Environment.MachineName);
      }
      return Decrypt(key,IV,dataToDecrypt);
    }
    #endregion
  }
}
