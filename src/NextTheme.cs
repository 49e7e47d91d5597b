using UnityEngine;

/// <summary>
/// Theme switch button handler; Next currently has an empty body.
/// </summary>
public class NextTheme : MonoBehaviour
{
	public NextTheme()
	{
	}
    public GameObject NBut;
    private GameObject tmp;
    public void Next()
    {
    }
}
