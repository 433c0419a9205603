/*
 * Packs a string as Base64 of a 4-byte UTF-8 length prefix followed by gzip data, and unpacks it
 * again. Decompress sizes its output buffer from that prefix rather than from the stream.
 */
using System;
using System.IO;
using Unity.IO.Compression;

using System.Text;

public class StringCompressor
{
	public static string Compress (string text)
	{
		byte[] textBytes = Encoding.UTF8.GetBytes (text);
		var outStream = new MemoryStream ();

		// leaveOpen is true, so disposing the gzip stream, which writes its remaining data, still
		// leaves outStream readable afterwards.
		using (var zip = new GZipStream (outStream, CompressionMode.Compress, true)) {
			zip.Write (textBytes, 0, textBytes.Length);
		}	

		outStream.Position = 0;
		byte[] outBytes = new byte[outStream.Length];
		outStream.Read (outBytes, 0, outBytes.Length);

		byte[] resultBytes = new byte[outBytes.Length + 4];
		Buffer.BlockCopy (outBytes, 0, resultBytes, 4, outBytes.Length);
		// BitConverter uses the machine's byte order, so both sides must share it; for 5 text
		// bytes the prefix holds 5 and the gzip data starts at offset 4.
		Buffer.BlockCopy (BitConverter.GetBytes (textBytes.Length), 0, resultBytes, 0, 4);

		return Convert.ToBase64String (resultBytes);
	}

	public static string Decompress (string compressedText)
	{
		byte[] resultBytes = Convert.FromBase64String (compressedText);

		using (var outStream = new MemoryStream()) {

			int length = BitConverter.ToInt32 (resultBytes, 0);
			
			outStream.Write (resultBytes, 4, resultBytes.Length - 4);			
			
			byte[] textBytes = new byte[length];
			outStream.Position = 0;

			using (var zip = new GZipStream (outStream, CompressionMode.Decompress)) {
				int total = 0, read;
				// Reads repeat because one Read may return fewer bytes; the loop stops once the
				// buffer is full or the stream ends.
				while (total < textBytes.Length && (read = zip.Read (textBytes, total, textBytes.Length - total)) > 0)
					total += read;
			}
			
			string text = Encoding.UTF8.GetString (textBytes);
			return text;

		}
	}
}
