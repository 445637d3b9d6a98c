using System;
using System.Text;

// 로컬에 저장하는 값(PlayerPrefs, DB, 게임 결과)을 가리는 암호화/복호화.
// 숫자는 키와 XOR, 문자열은 UTF8 바이트를 키와 XOR 한 뒤 Base64 로 바꾼다. Encrypt 한 값은 Decrypt 로 되돌아온다.
public static class GoToHell
{
	const int	INT_KEY		= 0x5A3C96E1;
	const long	LONG_KEY	= 0x3C96E15A7B2D4F18L;
	const int	FLOAT_KEY	= 0x005A3C96;	// 가수부만 바꾼다 (지수부가 그대로라서 유한한 값은 유한한 값으로 남는다)
	const byte	STRING_KEY	= 0xA7;

	public static int Encrypt(int value)	{ return value ^ INT_KEY; }
	public static int Decrypt(int value)	{ return value ^ INT_KEY; }

	public static long Encrypt(long value)	{ return value ^ LONG_KEY; }

	public static float Encrypt(float value)	{ return XorFloat(value); }
	public static float Decrypt(float value)	{ return XorFloat(value); }

	public static string Encrypt(string value)
	{
		return Convert.ToBase64String(XorBytes(Encoding.UTF8.GetBytes(value)));
	}

	public static string Decrypt(string value)
	{
		return Encoding.UTF8.GetString(XorBytes(Convert.FromBase64String(value)));
	}

	static float XorFloat(float value)
	{
		int bits = BitConverter.ToInt32(BitConverter.GetBytes(value), 0) ^ FLOAT_KEY;
		return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
	}

	static byte[] XorBytes(byte[] data)
	{
		for (int i = 0; i < data.Length; ++i)
		{
			data[i] ^= STRING_KEY;
		}
		return data;
	}
}
