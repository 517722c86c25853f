using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A skin as scene data: price is in coins, 0 for the free default and for skins an achievement
/// unlocks.
/// </summary>
[System.Serializable]
public class SkinData
{
    public string id;
    public float crownOffset;
    public int price;
}

/// <summary>
/// The skins, which of them are unlocked and the selected one, saved in PlayerPrefs. The default skin
/// is always unlocked.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    private static string PLAYER_PREFS_SELECTED_SKIN = "PLAYER_PREFS_SELECTED_SKIN";
    private static string PLAYER_PREFS_SKIN_UNLOCKED = "PLAYER_PREFS_SKIN_UNLOCKED_";

    public static InventoryManager instance;

    public string DefaultSkin = "CUBE";
    public List<SkinData> Skins = new List<SkinData>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The saved choice while it is still an unlocked skin of the list, else the default.
    /// </summary>
    public string SelectedSkin
    {
        get
        {
            string id = PlayerPrefs.GetString(PLAYER_PREFS_SELECTED_SKIN, DefaultSkin);
            return GetSkin(id) != null && IsUnlocked(id) ? id : DefaultSkin;
        }
    }

    public SkinData GetSkin(string id)
    {
        return Skins.Find(s => s.id == id);
    }

    public bool IsUnlocked(string id)
    {
        return id == DefaultSkin || PlayerPrefs.GetInt(PLAYER_PREFS_SKIN_UNLOCKED + id, 0) == 1;
    }

    public void UnlockSkin(string id)
    {
        if (GetSkin(id) == null)
            return;

        PlayerPrefs.SetInt(PLAYER_PREFS_SKIN_UNLOCKED + id, 1);
        Debug.Log("Skin unlocked: " + id);
    }

    /// <summary>
    /// Only an unlocked skin can be selected; the human spawns with it from the next game on.
    /// </summary>
    public bool SelectSkin(string id)
    {
        if (GetSkin(id) == null || !IsUnlocked(id))
            return false;

        PlayerPrefs.SetString(PLAYER_PREFS_SELECTED_SKIN, id);
        return true;
    }

    /// <summary>
    /// Buys a priced skin with coins when the player can spend them, then selects it.
    /// </summary>
    public bool BuySkin(string id)
    {
        SkinData skin = GetSkin(id);
        if (skin == null || IsUnlocked(id) || skin.price <= 0 || !GameManager.instance.CanSpendCoin(skin.price))
            return false;

        GameManager.instance.SpendCoins(skin.price);
        UnlockSkin(id);
        return SelectSkin(id);
    }
}
