using UnityEngine;

/// <summary>
/// On the player: shows the model of the player's SkinId under Player.Skin and colours the
/// player in its zone's colour.
/// </summary>
public class UseSkin : MonoBehaviour
{
    public void Apply()
    {
        Player player = GetComponent<Player>();
        if (player == null)
            return;

        if (player.Skin != null)
        {
            Transform models = player.Skin.transform;
            string id = player.SkinId;
            bool found = false;

            for (int i = 0; i < models.childCount; i++)
                if (models.GetChild(i).name == id)
                    found = true;

            if (!found)
                id = ZoneManager.DEFAULT_SKIN;

            for (int i = 0; i < models.childCount; i++)
            {
                GameObject model = models.GetChild(i).gameObject;
                model.SetActive(model.name == id);
            }
        }

        Zone zone = player.Zone != null ? player.Zone.GetComponent<Zone>() : null;
        if (zone != null)
            player.SetColor(zone.Color);
    }
}
