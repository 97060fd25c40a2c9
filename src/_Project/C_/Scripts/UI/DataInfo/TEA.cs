/*
 * Encrypt prefixes the UTF-8 bytes with their length as a 4-byte int and pads with zeros to a
 * multiple of 8. It enciphers each 8-byte block on its own with the same key and returns Base64.
 * Decrypt runs the rounds backward on each whole block and reads back exactly the stored length.
 * makeKey folds the key's UTF-8 bytes into 16 by XOR, so longer keys wrap around and shorter ones
 * leave the remaining bytes zero.
 */
using System;
using System.Text;

// The Tiny Encryption Algorithm (Wheeler and Needham): 64-bit blocks, 128-bit key, 32 rounds.
// Text is stored as its UTF-8 length and bytes, padded to whole blocks; the cipher text is Base64.
public class TEA
{
	private const uint Delta = 0x9E3779B9;
	private const int Rounds = 32;

	public string Encrypt(string data, string key)
	{
		byte[] text = Encoding.UTF8.GetBytes(data);
		// Example: 5 bytes of text plus the 4-byte length make 9, rounded up to 16, which is two
		// blocks.
		byte[] buffer = new byte[(text.Length + 4 + 7) / 8 * 8];
		BitConverter.GetBytes(text.Length).CopyTo(buffer, 0);
		text.CopyTo(buffer, 4);

		uint[] k = makeKey(key);
		for (int i = 0; i < buffer.Length; i += 8)
		{
			uint v0 = BitConverter.ToUInt32(buffer, i);
			uint v1 = BitConverter.ToUInt32(buffer, i + 4);
			uint sum = 0;
			for (int r = 0; r < Rounds; r++)
			{
				sum += Delta;
				v0 += ((v1 << 4) + k[0]) ^ (v1 + sum) ^ ((v1 >> 5) + k[1]);
				v1 += ((v0 << 4) + k[2]) ^ (v0 + sum) ^ ((v0 >> 5) + k[3]);
			}
			BitConverter.GetBytes(v0).CopyTo(buffer, i);
			BitConverter.GetBytes(v1).CopyTo(buffer, i + 4);
		}
		return Convert.ToBase64String(buffer);
	}

	public string Decrypt(string data, string key)
	{
		byte[] buffer = Convert.FromBase64String(data);

		uint[] k = makeKey(key);
		for (int i = 0; i + 8 <= buffer.Length; i += 8)
		{
			uint v0 = BitConverter.ToUInt32(buffer, i);
			uint v1 = BitConverter.ToUInt32(buffer, i + 4);
			// Delta times 32 wrapped to 32 bits: the sum reached after the last encryption round.
			uint sum = unchecked((uint)(Delta * Rounds));
			for (int r = 0; r < Rounds; r++)
			{
				v1 -= ((v0 << 4) + k[2]) ^ (v0 + sum) ^ ((v0 >> 5) + k[3]);
				v0 -= ((v1 << 4) + k[0]) ^ (v1 + sum) ^ ((v1 >> 5) + k[1]);
				sum -= Delta;
			}
			BitConverter.GetBytes(v0).CopyTo(buffer, i);
			BitConverter.GetBytes(v1).CopyTo(buffer, i + 4);
		}
		return Encoding.UTF8.GetString(buffer, 4, BitConverter.ToInt32(buffer, 0));
	}

	private uint[] makeKey(string key)
	{
		byte[] bytes = new byte[16];
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);
		for (int i = 0; i < keyBytes.Length; i++)
		{
			bytes[i % 16] ^= keyBytes[i];
		}
		uint[] k = new uint[4];
		for (int i = 0; i < 4; i++)
		{
			k[i] = BitConverter.ToUInt32(bytes, i * 4);
		}
		return k;
	}
}
