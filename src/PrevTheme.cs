using UnityEngine;

/// <summary>
/// Theme switch button handler; Prev currently has an empty body.
/// </summary>
public class PrevTheme : MonoBehaviour
{
    public GameObject PBut;
    private GameObject tmp;
	public PrevTheme()
	{
	}
	void Start()
    {
    }
    public void Prev()
    {
    }
}
