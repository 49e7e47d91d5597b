/*
 * On contact with the Player-tagged object, a star pickup recolours its numbered HUD image, adds
 * one to the level's CountOfStars in PlayerPrefs and removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetStar : MonoBehaviour
{
    public int StarIndex;
    void OnTriggerEnter(Collider collider)
    {
        GameObject collidedWith = collider.gameObject;
        if (collidedWith.tag == "Player" )
        {
            // StarIndex picks the HUD image, e.g. StarIndex 2 finds the object named
            // "Achivement2".
            GameObject iStar = GameObject.Find("Achivement" + System.Convert.ToString(StarIndex));
            Image starImage = iStar.GetComponent<Image>();

            Color starColor;

            Color.TryParseHexString("#00D4FFFF", out starColor);

            starImage.color = starColor;

            PlayerPrefs.SetInt("CountOfStars", PlayerPrefs.GetInt("CountOfStars") + 1);
            Destroy(gameObject);
        }
    }
}
