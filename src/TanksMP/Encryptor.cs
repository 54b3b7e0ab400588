/*
 * Encrypts and decrypts strings with DES in ECB mode and PKCS7 padding, keyed by the UTF-8 bytes
 * of secret and exchanged as Base64 text. Both static methods read the instance set in Awake, so
 * Awake must run first, and with encrypt off they return the input unchanged. Encrypt appends the
 * device's unique identifier before encrypting. Decrypt removes every occurrence of that
 * identifier, so on another device the suffix would remain.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

namespace TanksMP
{
	/// <summary>
	/// Text encryptor.
	/// </summary>
	public class Encryptor : MonoBehaviour
	{
		private static Encryptor instance;

		public bool encrypt;
		public string secret = "abcd1234";

		private void Awake(){
			instance = this;
		}

		public static Encryptor GetInstance(){
			return instance;
		}

		public static string Encrypt(string toEncrypt){
	
			if (!instance.encrypt) {
				return toEncrypt;
			}

			toEncrypt += SystemInfo.deviceUniqueIdentifier;

			// DES accepts only an 8-byte key, so secret must encode to exactly 8 UTF-8 bytes.
			byte[] keyArray = UTF8Encoding.UTF8.GetBytes(instance.secret);
			byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
			byte[] resultArray = null;

			var tDes = new DESCryptoServiceProvider();
			tDes.Key = keyArray;
			tDes.Mode = CipherMode.ECB;
			tDes.Padding = PaddingMode.PKCS7;

			var trans = tDes.CreateEncryptor();
			resultArray = trans.TransformFinalBlock (toEncryptArray, 0, toEncryptArray.Length);

			return System.Convert.ToBase64String (resultArray, 0, resultArray.Length);
		}

		public static string Decrypt(string toDecrypt){

			if (!instance.encrypt) {
				return toDecrypt;
			}

			byte[] keyArray = UTF8Encoding.UTF8.GetBytes(instance.secret);
			// Input that is not valid Base64 makes FromBase64String throw.
			byte[] toDecryptArray = System.Convert.FromBase64String(toDecrypt);
			byte[] resultArray = null;

			var tDes = new DESCryptoServiceProvider();
			tDes.Key = keyArray;
			tDes.Mode = CipherMode.ECB;
			tDes.Padding = PaddingMode.PKCS7;

			var trans = tDes.CreateDecryptor();
			resultArray = trans.TransformFinalBlock (toDecryptArray, 0, toDecryptArray.Length);

			return UTF8Encoding.UTF8.GetString (resultArray, 0, resultArray.Length).Replace(SystemInfo.deviceUniqueIdentifier, string.Empty);
		}
	}
}
