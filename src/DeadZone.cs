using UnityEngine;

/// <summary>
/// Lose trigger below the level; the player falling into it opens the repeat panel.
/// </summary>
public class DeadZone : MonoBehaviour
{
    private GameObject UI;
	void OnTriggerEnter(Collider collider)
	 {
        GameObject collidedWith = collider.gameObject;
        if (collidedWith.tag == "Player")
        {
            // A scene object named "UI" with a UI component is required.
            UI = GameObject.Find("UI");
            UI uiScript = UI.GetComponent<UI>();
            uiScript.ShowRepeatPanel();
        }
	 }
}
