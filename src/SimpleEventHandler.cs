/*
 * Base component with two virtual hooks that do nothing unless overridden.
 */
using UnityEngine;

public class SimpleEventHandler : MonoBehaviour
{
    public virtual void onEvent(SimpleGUIElement elem)
    {
    }

    public virtual void onShowElement(SimpleGUIElement elem)
    {
    }
}
