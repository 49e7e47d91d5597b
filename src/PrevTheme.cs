using UnityEngine;

/// <summary>
/// Theme switch button handler; Prev steps the saved BallThemeId back, down to the first theme.
/// </summary>
public class PrevTheme : MonoBehaviour
{
    public GameObject PBut;
	void Start()
    {
    }
    public void Prev()
    {
        if (PlayerPrefs.GetInt("BallThemeId") > 0)
            PlayerPrefs.SetInt("BallThemeId", PlayerPrefs.GetInt("BallThemeId") - 1);
    }
}
