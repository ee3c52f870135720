/*
 * Static helpers for the arcade and menus: the MD5 hex digest that names the service token, the
 * sprite name for a stored avatar value (the reverse of PPRegister.deriveAvatar, with Finn1 for
 * anything unknown), a screen's reduced aspect ratio such as "4:3" or "16:9", and two small array
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public static class PPUtil
{
	static readonly string[] avatarSprites = {
		"avatar_finn_1", "avatar_finn_2", "avatar_finn_3",
		"avatar_jake_1", "avatar_jake_2", "avatar_jake_3",
		"avatar_ice_king_1", "avatar_ice_king_2", "avatar_ice_king_3",
		"avatar_bmo_1", "avatar_bmo_2", "avatar_bmo_3",
		"avatar_marceline_1", "avatar_marceline_2", "avatar_marceline_3"
	};

	public static string CalculateMD5Hash(string input)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}

	// The avatar is stored as a PPRegister.Avatar name, e.g. "IceKing2" gives "avatar_ice_king_2".
	public static string avatarSprite(string avatar)
	{
		PPRegister.Avatar value;
		if (avatar == null || !Enum.TryParse(avatar, out value) || (int)value < 0 || (int)value >= avatarSprites.Length)
		{
			value = PPRegister.Avatar.Finn1;
		}
		return avatarSprites[(int)value];
	}

	// Width and height divided by their greatest common divisor: 1024 x 768 gives "4:3".
	public static string AspectRatio(int width, int height)
	{
		int a = width;
		int b = height;
		while (b != 0)
		{
			int t = a % b;
			a = b;
			b = t;
		}
		return (width / a) + ":" + (height / a);
	}

	public static bool ArrayContains(IEnumerable<string> array, string value)
	{
		foreach (string item in array)
		{
			if (item == value)
			{
				return true;
			}
		}
		return false;
	}

	public static string[] MergeArrays(string[] first, string[] second)
	{
		string[] merged = new string[first.Length + second.Length];
		first.CopyTo(merged, 0);
		second.CopyTo(merged, first.Length);
		return merged;
	}
}
