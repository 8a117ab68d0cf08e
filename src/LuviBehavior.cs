// The author's toolkit base class for behaviours; the root of JalnovexBehavior and Singleton<T>.
using UnityEngine;

public class LuviBehavior : MonoBehaviour
{
}
