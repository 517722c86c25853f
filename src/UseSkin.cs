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

        Transform models = player.Skin.transform;
        for (int i = 0; i < models.childCount; i++)
        {
            GameObject model = models.GetChild(i).gameObject;
            model.SetActive(model.name == player.SkinId);
        }

        player.SetColor(player.Zone.GetComponent<Zone>().Color);
    }
}
