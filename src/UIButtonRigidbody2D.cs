using UnityEngine;

public class UIButtonRigidbody2D : MonoBehaviour
{
    [ContextMenu("Batch Rigidbody2D on Button")]
    public void BatchRigidbody2DButton()
    {
        UIButton[] _BUTTONS = gameObject.GetComponentsInChildren<UIButton>(true);
        for (int _ = 0; _ < _BUTTONS.Length; _++)
        {
            if (_BUTTONS[_] != null && _BUTTONS[_].GetComponent<BoxCollider2D>())
            {
                Rigidbody2D _R = NGUITools.AddMissingComponent<Rigidbody2D>(_BUTTONS[_].gameObject);
                _R.isKinematic = true;
            }
        }
    }

    [ContextMenu("Batch Rigidbody2D on EventTrigger")]
    public void BatchRigidbody2DEventTrigger()
    {
        UIEventTrigger[] _BUTTONS = gameObject.GetComponentsInChildren<UIEventTrigger>(true);
        for (int _ = 0; _ < _BUTTONS.Length; _++)
        {
            if (_BUTTONS[_] != null && _BUTTONS[_].GetComponent<BoxCollider2D>())
            {
                Rigidbody2D _R = NGUITools.AddMissingComponent<Rigidbody2D>(_BUTTONS[_].gameObject);
                _R.isKinematic = true;
            }
        }
    }
}
