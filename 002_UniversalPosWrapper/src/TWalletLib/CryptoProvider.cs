/*
 * Encrypts and decrypts byte blocks with one shared Rijndael instance, and computes a CRC-32
 * checksum. Each encrypt or decrypt call first runs GetKey, which derives Key and IV from the
 * password and writes them into the shared _algorithm; only then is the transform built. Because
 * of this, all callers share that key state. The CRC table is built once, on the first call to
 * ComputeChecksum, through the lazy crc32 property.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace TWalletLib
{
	public class CryptoProvider
	{
		/// <summary>
		/// This instance is shared by every call, and GetKey overwrites its Key and IV each time.
		/// </summary>
		private static SymmetricAlgorithm _algorithm = new RijndaelManaged();

		internal static byte[] EncryptData(byte[] data, string password)
		{
			byte[] transform;

			GetKey(password);
			// With PaddingMode.None, TransformFinalBlock needs a data length that is a multiple of
			// BlockSize/8 bytes; otherwise it throws.
			_algorithm.Padding = PaddingMode.None;

			transform = _algorithm.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);

			return transform;
		}

		internal static byte[] DecryptData(byte[] cryptoData, string password)
		{
			byte[] transform;

			GetKey(password);
			_algorithm.Padding = PaddingMode.None;
			transform = _algorithm.CreateDecryptor().TransformFinalBlock(cryptoData, 0, cryptoData.Length);

			return transform;
		}

		/// <summary>
		/// Builds an 8-byte salt from the first ASCII bytes of the password, zero-filled. For
		/// example, "abc" gives 61 62 63 00 00 00 00 00. It then draws the Key and the IV one after
		/// the other from a single Rfc2898DeriveBytes stream. Because both come from the same
		/// stream, swapping the two GetBytes calls would change both values.
		/// </summary>
		private static void GetKey(string password)
		{
			byte[] Salt = new byte[8];
			byte[] passwordBytes;
			int bound1;
			Rfc2898DeriveBytes k;

			for (int n = 0; n < Salt.Length; n++)
			{
				Salt[n] = 0;
			}
			passwordBytes = Encoding.ASCII.GetBytes(password);

			bound1 = Math.Min(passwordBytes.Length, Salt.Length) - 1;
			for (int n = 0; n <= bound1; n++)
			{
				Salt[n] = passwordBytes[n];
			}
			k = new Rfc2898DeriveBytes(password, Salt);

			// With RijndaelManaged's default 256-bit key, this takes 32 bytes; the IV then takes
			// BlockSize/8, which is 16 bytes for the default 128-bit block.
			_algorithm.Key = k.GetBytes((int)Math.Truncate((double)_algorithm.KeySize / 8));
			_algorithm.IV = k.GetBytes((int)Math.Truncate((double)_algorithm.BlockSize / 8));
		}

		#region "Checksum"

		private static Crc32Class m_CRC32 = null;

		private static Crc32Class crc32
		{
			get
			{
				if (m_CRC32 == null)
				{
					m_CRC32 = new Crc32Class();
				}
				return m_CRC32;
			}
		}

		internal static uint ComputeChecksum(byte[] bytes)
		{
			return crc32.ComputeChecksum(bytes);
		}

		private class Crc32Class
		{
			private uint[] table;

			/// <summary>
			/// Reflected CRC-32: crc starts at all ones and is XORed with all ones at the end, so
			/// an empty array yields 0.
			/// </summary>
			internal uint ComputeChecksum(byte[] bytes)
			{
				uint crc = uint.MaxValue;
				int bound1 = bytes.Length - 1;
				for (int i = 0; i <= bound1; i++)
				{
					// The table index is the low byte of the running crc XORed with the next input
					// byte.
					byte b = Convert.ToByte(((crc) & 0xFF ^ bytes[i]));
					crc = Convert.ToUInt32(((crc) >> 8) ^ table[b]);
				}
				crc ^= uint.MaxValue;
				return crc;
			}

			internal byte[] ComputeChecksumBytes(byte[] bytes)
			{
				return BitConverter.GetBytes(ComputeChecksum(bytes));
			}

			public Crc32Class()
			{
				// Each table entry i is i shifted right eight times, XORing in the reflected
				// polynomial whenever the bit shifted out is 1.
				UInt32 poly = 0xEDB88320u;
				table = new UInt32[256];
				UInt32 temp = 0;

				int bound1 = table.Length - 1;
				checked
				{
					for (uint i = 0; i <= (uint)bound1; i++)
						table[(int)i] = 0;
					for (uint i = 0; i <= (uint)bound1; i++)
					{
						temp = i;
						for (int j = 8; j >= 1; j--)
						{
							if ((temp & 1u) == 1u)
							{
								temp = Convert.ToUInt32(temp >> 1 ^ poly);
							}
							else
							{
								temp >>= 1;
							}
						}
						table[(int)i] = temp;
					}
				}
			}
		}

		#endregion
	}
}
