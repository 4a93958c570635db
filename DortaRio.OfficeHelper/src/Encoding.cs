/*
 * Converts a string to and from Base64 through its UTF-8 bytes, so
 * DecodeFromBase64(EncodeToBase64(s)) gives s back.
 */
using System;
using System.Text;

namespace DortaRio.OfficeHelper
{
	public class Encoding
	{
		public Encoding()
		{}

		public static string EncodeToBase64(string str)
        {
			// Fully qualified because this class's own name hides System.Text.Encoding.
			byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(str);
			return Convert.ToBase64String(toEncodeAsBytes);
        }

		public static string DecodeFromBase64(string str)
        {
			byte[] toDecodeAsBytes = Convert.FromBase64String(str);
			return System.Text.Encoding.UTF8.GetString(toDecodeAsBytes);
        }

	}
}
