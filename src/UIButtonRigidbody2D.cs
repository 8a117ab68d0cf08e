/*
 * Editor context-menu tools that scan this object's children, inactive ones included, for NGUI
 * buttons or event triggers. Each one that has a BoxCollider2D gets a kinematic Rigidbody2D.
 */
using UnityEngine;

public class UIButtonRigidbody2D : MonoBehaviour
{
    [ContextMenu("Batch Rigidbody2D on Button")]
    public void BatchRigidbody2DButton()
    {
        UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            // Children without a BoxCollider2D are skipped. AddMissingComponent reuses an existing
            // Rigidbody2D, so running the tool again adds none, and kinematic keeps gravity from
            // moving the UI.
            if (buttons[i] != null && buttons[i].GetComponent<BoxCollider2D>())
            {
                Rigidbody2D body = NGUITools.AddMissingComponent<Rigidbody2D>(buttons[i].gameObject);
                body.isKinematic = true;
            }
        }
    }

    [ContextMenu("Batch Rigidbody2D on EventTrigger")]
    public void BatchRigidbody2DEventTrigger()
    {
        UIEventTrigger[] triggers = gameObject.GetComponentsInChildren<UIEventTrigger>(true);
        for (int i = 0; i < triggers.Length; i++)
        {
            if (triggers[i] != null && triggers[i].GetComponent<BoxCollider2D>())
            {
                Rigidbody2D body = NGUITools.AddMissingComponent<Rigidbody2D>(triggers[i].gameObject);
                body.isKinematic = true;
            }
        }
    }
}
