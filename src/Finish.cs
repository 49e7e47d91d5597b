/*
 * When the Player-tagged object enters this trigger, it plays the win clip if the sound setting is
 * 1 and opens the UI object's level-complete panel.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
    public AudioClip WinSound;
    private GameObject UI;
	void OnTriggerEnter(Collider collider)
	 {
        GameObject collidedWith = collider.gameObject;
        if (collidedWith.tag == "Player")
        {
            if (PlayerPrefs.GetInt("sound") ==1)
                AudioSource.PlayClipAtPoint(WinSound, transform.position);
            UI = GameObject.Find("UI");
            UI uiScript = UI.GetComponent<UI>();
            uiScript.ShowNextLevelPanel();
        }
	 }
}
