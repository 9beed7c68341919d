/*
 * Hashes text by taking the MD5 of its UTF-8 bytes and writing each byte as two uppercase hex
 * digits, which gives 32 characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace RalviNia.Pda.Sidekick.Common
{
	public static class Security
	{
		public static string Hash(string data)
		{
			var bytes = MD5.Create ().ComputeHash (Encoding.UTF8.GetBytes (data));
			var builder = new StringBuilder ();
			for (int i = 0; i < bytes.Length; i++) {
				builder.Append (bytes [i].ToString ("X2"));
			}

			return builder.ToString ();
		}
	}
}
