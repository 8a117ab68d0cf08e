using UnityEngine;
#if UNITY_IOS
using UnityEngine.iOS;
using NotificationServices = UnityEngine.iOS.NotificationServices;
#endif

public class JalnovexIOSNotification : MonoBehaviour
{

}
