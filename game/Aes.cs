using System.IO;
using System.Text;
using System.Security.Cryptography;

public class Aes
{
	public static string EncryptString(string InputText, string Password)
	{
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		
		// First we need to turn the input strings into a byte array.
		byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
		
		// We are using Salt to make it harder to guess our key
		// using a dictionary attack.
		byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());
		
		// The (Secret Key) will be generated from the specified
		// password and Salt.
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);
			
		// Create a encryptor from the existing SecretKey bytes.
		// We use 32 bytes for the secret key
		// (the default Rijndael key length is 256 bit = 32 bytes) and
		// then 16 bytes for the IV (initialization vector),
		// (the default Rijndael IV length is 128 bit = 16 bytes)
		ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
		
		// Create a MemoryStream that is going to hold the encrypted bytes
		MemoryStream memoryStream = new MemoryStream();
		
		// Create a CryptoStream through which we are going to be processing our data.
		// CryptoStreamMode.Write means that we are going to be writing data to the stream and the output will be written
		// in the MemoryStream we have provided.
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
		
		// Start the encryption process.
		cryptoStream.Write(PlainText, 0, PlainText.Length);
		
		// Finish encrypting.
		cryptoStream.FlushFinalBlock();
		
		// Convert our encrypted data from a memoryStream into a byte array.
		byte[] CipherBytes = memoryStream.ToArray();
		
		// Close both streams.
		memoryStream.Close();
		cryptoStream.Close();
		
		// Convert encrypted data into a base64-encoded string.
		// A common mistake would be to use an Encoding class for that.
		// It does not work because not all byte values can be
		// represented by characters. We are going to be using Base64
		// encoding that is designed exactly for what we are trying to do.
		string EncryptedData = System.Convert.ToBase64String(CipherBytes);
		
		// Return encrypted string.
		return EncryptedData;
	}
	
	public static string DecryptString(string InputText, string Password)
	{
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		
		// First we need to turn the input strings into a byte array.
		// We presume that Base64 encoding was used.
		byte[] EncryptedData = System.Convert.FromBase64String(InputText);
		
		// We are using Salt to make it harder to guess our key
		// using a dictionary attack.
		byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());
		
		// The (Secret Key) will be generated from the specified
		// password and Salt.
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);
		
		// Create a decryptor from the existing SecretKey bytes.
		ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
		
		// Create a MemoryStream that holds the encrypted bytes
		MemoryStream memoryStream = new MemoryStream(EncryptedData);
		
		// Create a CryptoStream through which we are going to be processing our data.
		// CryptoStreamMode.Read means that we are going to be reading decrypted data
		// from the MemoryStream we have provided.
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);
		
		// Since at this point we don't know what the size of decrypted data
		// will be, allocate the buffer long enough to hold EncryptedData;
		// DecryptedData is never longer than EncryptedData.
		byte[] PlainText = new byte[EncryptedData.Length];
		
		// Start decrypting.
		int DecryptedCount = 0, nRead;
		while((nRead = cryptoStream.Read(PlainText, DecryptedCount, PlainText.Length - DecryptedCount)) > 0)
			DecryptedCount += nRead;
		
		// Close both streams.
		memoryStream.Close();
		cryptoStream.Close();
		
		// Convert decrypted data into a string.
		// The original plain text was UTF-16 (Unicode) encoded.
		string DecryptedData = Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
		
		// Return decrypted string.   
		return DecryptedData;
	}
}
