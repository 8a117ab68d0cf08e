/*
 * Forwards a callback to a named method on another object via SendMessage.
 */
using UnityEngine;

public class CallBackMessage : MonoBehaviour
{
    public GameObject target;
    public string methodName;

    public void OnCallback()
    {
        target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
    }
}
