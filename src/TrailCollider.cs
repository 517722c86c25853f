/*
 * Holds an owner ID and an IsActive flag that Init sets to true.
 */
using UnityEngine;
using UnityEngine.UI;


public class TrailCollider : MonoBehaviour
{

    public int OwnerID = 0;

    public bool IsActive = true;

    public void Init()
    {
        IsActive = true;
    }
}
