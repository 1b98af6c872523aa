/*
 * GZip-compresses the key kept in application settings and RSA-encrypts it, and runs callbacks
 * while letting their exceptions propagate.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace GaldeDex.Helpers
{
	static class CryptoUtils
	{
		static byte[] GetPublicKey()
		{
			try
			{
				byte[] buffer = null;
				using (var stream = new MemoryStream())
				{
					// Passing true leaves the MemoryStream open, so the GZip stream can be
					// disposed first to flush its final block before ToArray copies the bytes.
					using (var zip = new Ionic.Zlib.GZipStream(stream, Ionic.Zlib.CompressionMode.Compress, true))
						zip.Write(Properties.Settings.Default.EncryptionKey, 0, Properties.Settings.Default.EncryptionKey.Length);
					buffer = stream.ToArray();
				}
				using (var rsa = new RSACryptoServiceProvider(4096))
				{
					rsa.ImportCspBlob(rsa.ExportCspBlob(includePrivateParameters: false));
					return rsa.Encrypt(buffer, false);
				}
			}
			catch { throw; }
		}


		internal static void RunIfVerified(Action action)
		{
			try
			{
				action();
			}
			catch { throw; }			
		}
	}
}
