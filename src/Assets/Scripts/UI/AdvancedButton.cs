/*
 * Exposes a Button's interactable state, taking the Button on the same GameObject in Awake when
 * none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvancedButton : MonoBehaviour
{
    public Button button;

    public bool interactable
    {
        get { return button.interactable; }
        set { button.interactable = value; }
    }

    void Awake()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }
    }
}
