using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// On/off switch of the options panel; a change of isOn calls the onValueChanged listeners.
/// </summary>
public class Switch : MonoBehaviour
{
    public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
    private bool on;
    public bool isOn
    {
        get { return on; }
        set
        {
            if (on == value)
                return;
            on = value;
            onValueChanged.Invoke(on);
        }
    }
}
