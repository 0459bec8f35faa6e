/*
 * Encrypts and decrypts strings with AES-256 in CBC mode with PKCS7 padding and a fixed key and
 * IV, passing ciphertext as Base64. Both methods configure the cipher identically, so output of
 * AES_encrypt round-trips through AES_decrypt.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System;

public class AES256Cipher : MonoSingleton<AES256Cipher> 
{
    /// <summary>
    /// Must encode to exactly 32 UTF-8 bytes to match KeySize 256, or the Key assignment fails.
    /// </summary>
    private static string XMLSecurityKey = "YOUR_32_BYTE_XML_SECURITY_KEY___";
    // 길이는 32개

	// AES 암호화
	public string AES_encrypt(string Input)
	{
		var aes = new RijndaelManaged();
		aes.KeySize = 256; // 원문의 키 크기
		aes.BlockSize = 128; // 블록 암호화의 블록 크기
		aes.Mode = CipherMode.CBC; // 암호 블록 사슬 방식
		aes.Padding = PaddingMode.PKCS7; // 패딩 방식
		aes.Key = Encoding.UTF8.GetBytes(XMLSecurityKey);
		aes.IV = new byte[16];
		var encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
		byte[] xBuff = null;

		using (var ms = new MemoryStream())
		{
			using (var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
			{
				byte[] xXml = Encoding.UTF8.GetBytes(Input);
				cs.Write(xXml, 0, xXml.Length);
			}

			// Read only after the CryptoStream is disposed, because disposing writes the final
			// padded block; e.g. 3 input bytes pad to 16, giving 24 Base64 characters.
			xBuff = ms.ToArray();
		}
		
		string Output = Convert.ToBase64String(xBuff);
		return Output;
	}
 
	// AES 복호화
	public string AES_decrypt(string Input)
	{
		var aes = new RijndaelManaged();
		aes.KeySize = 256;
		aes.BlockSize = 128;
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = Encoding.UTF8.GetBytes(XMLSecurityKey);
		aes.IV = new byte[16];
		var decrypt = aes.CreateDecryptor();
		byte[] xBuff = null;

		using (var ms = new MemoryStream())
		{
			using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
			{
				// Malformed Base64 throws FormatException here; damaged ciphertext usually fails
				// the padding check when the stream is disposed.
				byte[] xXml = Convert.FromBase64String(Input);
				cs.Write(xXml, 0, xXml.Length);
			}
 
			xBuff = ms.ToArray();
		}
 
		string Output = Encoding.UTF8.GetString(xBuff);
		return Output;
	}
}
