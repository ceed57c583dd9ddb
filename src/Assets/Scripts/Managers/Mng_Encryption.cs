/*
 * Turns param/value pairs into one opaque string and reads it back. GetHash joins the escaped
 * pairs and appends an MD5 check over the body plus LocalKey. It AES-CBC encrypts that with the
 * instance's IV, prefixes the IV, Base64-encodes the result and URL-escapes it. GetDecodeParams
 * reverses every step and returns null on any failure or mismatch. GetDecodeData takes the "data"
 * param from it. The AES key is derived lazily, once, from LocalKey.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

// Packs the params of every server request and of the local save: "p=v&p=v&check=<md5>", AES-encrypted, Base64, URL-escaped.
// No UnityEngine here: the servers stand-in decodes the requests with this class too.
public class Mng_Encryption
{
	const string LocalKey = "BattleRush#PWB#LocalKey";
	const string CheckParam = "check";

	static Mng_Encryption _instance;
	static byte[] aesKey;

	public static Mng_Encryption Instance {
		get {
			if(_instance == null) {
				_instance = new Mng_Encryption();
			}
			return _instance;
		}
	}

	public static void InitLocalKey()
	{
		// SHA-256 gives 32 bytes, so the cipher runs AES with a 256-bit key.
		aesKey = SHA256.HashData(Encoding.UTF8.GetBytes(LocalKey));
	}

	public string GetHash(PostDataSet[] sets)
	{
		StringBuilder body = new StringBuilder();
		for(int i = 0; i < sets.Length; i++) {
			if(i > 0) body.Append('&');
			// Values are escaped so any '&' or '=' inside them cannot split pairs. A null value is
			// sent as an empty string.
			body.Append(sets[i].param).Append('=').Append(Uri.EscapeDataString(sets[i].value ?? string.Empty));
		}
		string plain = body.ToString() + "&" + CheckParam + "=" + GetMD5(body.ToString());

		using(Aes aes = Aes.Create()) {
			aes.Key = GetKey();
			// The 16-byte IV is stored in front of the cipher text so decoding can read it back.
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV, PaddingMode.PKCS7);
			byte[] packed = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(packed, 0);
			cipher.CopyTo(packed, aes.IV.Length);
			return Uri.EscapeDataString(Convert.ToBase64String(packed));
		}
	}

	public string GetDecodeData(string hash)
	{
		Hashtable table = GetDecodeParams(hash);
		// "error" is returned when decoding fails or there is no "data" param.
		if(table == null || table["data"] == null) {
			return "error";
		}
		return table["data"].ToString();
	}

	public Hashtable GetDecodeParams(string hash)
	{
		if(string.IsNullOrEmpty(hash)) return null;
		try {
			byte[] packed = Convert.FromBase64String(Uri.UnescapeDataString(hash.Trim()));
			// Anything not longer than the IV holds no cipher text.
			if(packed.Length <= 16) return null;
			string plain;
			using(Aes aes = Aes.Create()) {
				aes.Key = GetKey();
				plain = Encoding.UTF8.GetString(aes.DecryptCbc(packed.AsSpan(16), packed.AsSpan(0, 16), PaddingMode.PKCS7));
			}

			// Values are escaped, so the last "&check=" is the appended check.
			int checkIndex = plain.LastIndexOf("&" + CheckParam + "=");
			if(checkIndex < 0) return null;
			string body = plain.Substring(0, checkIndex);
			// The + 2 skips the '&' and '=' around the param name.
			if(plain.Substring(checkIndex + CheckParam.Length + 2) != GetMD5(body)) return null;

			Hashtable table = new Hashtable();
			foreach(string pair in body.Split('&')) {
				int equal = pair.IndexOf('=');
				// A single pair without '=' rejects the whole string.
				if(equal < 0) return null;
				table[pair.Substring(0, equal)] = Uri.UnescapeDataString(pair.Substring(equal + 1));
			}
			return table;
		}catch {
			return null;
		}
	}

	static byte[] GetKey()
	{
		if(aesKey == null) {
			InitLocalKey();
		}
		return aesKey;
	}

	static string GetMD5(string body)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(body + LocalKey))).ToLowerInvariant();
	}
}
