/*
 * When the Player-tagged object enters this trigger, it adds one to the saved gold count and then
 * destroys this pickup.
 */
using UnityEngine;

public class GetMoney : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        GameObject collidedWith = collider.gameObject;
        if (collidedWith.tag == "Player")
        {
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") + 1);
            Destroy(gameObject);
        }
    }
}
