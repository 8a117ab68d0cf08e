/*
 * Holds three inspector-set store options; nothing in this class reads them.
 */
#pragma warning disable 0219

using UnityEngine;
using Prime31;
public class JalnovexAppStoreIAP : MonoBehaviour
{
    [SerializeField] private bool sendTransactions;
    [SerializeField] private bool enableLogs;
    [SerializeField] private bool autoConfirmTransactions = true;
}
