/*
 * Signs a parameter set by concatenating the secret word with each key and its value in sorted key
 * order, then hashing the result with SHA-1 as lowercase hex. For example, secret "s" with {b:"2",
 * a:"1"} hashes "sa1b2".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Miravel
{
	public class SecretCodeGenerator
	{
		public static string GetRequestSignature(string secretWord, Dictionary<string, string> _params)
		{
			var keys = _params.Keys.ToList();
			keys.Sort();
			var _value = secretWord;
			foreach(var key in keys)
				_value += key + (_params[key] == null ? string.Empty : _params[key]);
			
			return HexSha1(_value);
		}

		private static string HexSha1(string _value)
		{
			// ASCII encoding replaces any non-ASCII character with '?' before hashing.
			var encoding = new ASCIIEncoding();
			var byteValue = encoding.GetBytes(_value);
			
			var sha1 = new SHA1Managed();
			var hashData = sha1.ComputeHash(byteValue);
			
			return BitConverter.ToString(hashData).Replace("-",string.Empty).ToLowerInvariant();
		}
	}
}
