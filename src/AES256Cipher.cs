using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// AES-256-CBC (PKCS7) with a fixed key and IV, for the values MD5Prefs keeps in PlayerPrefs: UTF-8
/// text in, Base64 out, and back.
/// </summary>
public static class AES256Cipher {
	// 32바이트 키, 16바이트 IV
	private const string key = "HighSchoolDatingSimSaveDataKey32";
	private const string iv = "SaveDataIV16Byte";

	public static string AES_encrypt(string input) {
		using (Aes aes = Create()) {
			byte[] plain = Encoding.UTF8.GetBytes(input ?? string.Empty);
			return Convert.ToBase64String(aes.EncryptCbc(plain, Encoding.ASCII.GetBytes(iv), PaddingMode.PKCS7));
		}
	}

	/// <summary>
	/// Text that is not a value written by AES_encrypt (not Base64, wrong length or padding) gives
	/// an empty string and an error line instead of an exception.
	/// </summary>
	public static string AES_decrypt(string input) {
		if (string.IsNullOrEmpty(input)) {
			return string.Empty;
		}
		try {
			using (Aes aes = Create()) {
				byte[] plain = aes.DecryptCbc(Convert.FromBase64String(input), Encoding.ASCII.GetBytes(iv), PaddingMode.PKCS7);
				return Encoding.UTF8.GetString(plain);
			}
		} catch (FormatException e) {
			Debug.LogError("AES256Cipher: not an encrypted value: " + e.Message);
		} catch (CryptographicException e) {
			Debug.LogError("AES256Cipher: not an encrypted value: " + e.Message);
		}
		return string.Empty;
	}

	private static Aes Create() {
		Aes aes = Aes.Create();
		aes.Key = Encoding.ASCII.GetBytes(key);
		return aes;
	}
}
