/*
 * Removes its whole GameObject at Start unless GameManager's EnableNewCutAlgo is on. Its trigger
 * and collision handlers do nothing.
 */
using UnityEngine;

public class Player2DCollider : MonoBehaviour
{
    public Player player;

    void Start()
    {
        if (!GameManager.instance.EnableNewCutAlgo)
            Destroy(gameObject);
    }

    void OnTriggerExit2D(Collider2D collision)
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {

    }

	void OnCollisionEnter2D(Collision2D collision)
	{

	}
}
