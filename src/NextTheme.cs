using UnityEngine;

/// <summary>
/// Theme switch button handler; Next steps the saved BallThemeId forward, up to the last of
/// CountOfThemes.
/// </summary>
public class NextTheme : MonoBehaviour
{
    public GameObject NBut;
    public void Next()
    {
        if (PlayerPrefs.GetInt("BallThemeId") < PlayerPrefs.GetInt("CountOfThemes") - 1)
            PlayerPrefs.SetInt("BallThemeId", PlayerPrefs.GetInt("BallThemeId") + 1);
    }
}
