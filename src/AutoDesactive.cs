/*
 * Deactivates its GameObject Delay seconds after each Init call.
 */
using UnityEngine;

public class AutoDesactive : MonoBehaviour
{
    public float Delay = 1f;

    public void Init()
    {
        Invoke("Desactive", Delay);
    }

    private void Desactive()
    {
        gameObject.SetActive(false);
    }
}
