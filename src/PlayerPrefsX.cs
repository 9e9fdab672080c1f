/*
 * Stores booleans in PlayerPrefs as ints, 1 for true and 0 for false.
 */
using UnityEngine;

public class PlayerPrefsX : MonoBehaviour {

	public PlayerPrefsX(){
	}

	//Bool
	public static void SetBool(string name, bool booleanValue)
	{
		PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
	}

	public static bool GetBool(string name)
	{
		return PlayerPrefs.GetInt(name) == 1 ? true : false;
	}

	public static bool GetBool(string name, bool defaultValue)
	{
		// The HasKey check lets a missing key return defaultValue; the one-argument overload reads
		// a missing key as 0 and returns false.
		if (PlayerPrefs.HasKey(name))
		{
			return GetBool(name);
		}
		return defaultValue;
	}
}
