using UnityEngine;

/// <summary>
/// The player's saved state in PlayerPrefs: "GoldCount", "ActiveGirl" (a PPG) and, for each
/// unlocked girl, "Unlocked" + her name set to 1.
/// </summary>
public static class PlayerManager
{
    public static uint GoldCount { get { return (uint)PlayerPrefs.GetInt("GoldCount"); } }

    public static PPG GetActiveGirl()
    {
        return (PPG)System.Enum.Parse(typeof(PPG), PlayerPrefs.GetString("ActiveGirl", "Blossom"));
    }

    public static bool IsGirlUnlocked(PPG _girl)
    {
        return PlayerPrefs.GetInt("Unlocked" + _girl) == 1;
    }
}
