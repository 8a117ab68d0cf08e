/*
 * Configures CodeStage Anti-Cheat protections from inspector settings. Awake publishes the
 * instance, maps the inspector lock level onto ObscuredPrefs.lockToDevice and registers a handler
 * that only sets a flag when foreign saves are reported. Start then runs after Awake, so the
 * device lock is already in place. Depending on the boolean toggles, it applies the crypto keys
 * and starts the memory and speed-hack detectors.
 */
using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Garnovia anti cheat.
/// Handle memory cheating,encyrption key anti save file cheating
/// </summary>
public class GarnoviaAntiCheat : MonoBehaviour
{
    #region Public Methods
    public static GarnoviaAntiCheat Instance = null;
    #endregion
    
    #region Public Field
    /// <summary>
    /// Chosen in the inspector and copied to ObscuredPrefs by CheckDeviceLevel during Awake.
    /// </summary>
    [SerializeField] DeviceLockLevel deviceLockLevel;
	/// <summary>
	/// Serialized key list; a fresh component starts with 24 null entries until they are filled in
	/// the inspector.
	/// </summary>
	[SerializeField] string[] encyrptionkey = new string[24];

	public bool isEncyrptionKeyAntiSaveCheating;
	public bool isUseAntiMemoryCheating;
	public bool isUseSpeedHack;
	public bool isUseDllInjection;
	private bool foreignSavesDetected = false;

    #endregion
    void Awake ()
    {
        Instance = this;
        CheckDeviceLevel();

		// Assignment, not +=, so this replaces any handler set earlier.
		ObscuredPrefs.onPossibleForeignSavesDetected = ForeignSavesDetected;

		if (foreignSavesDetected) 
		{
		}
    }
    
    void Start()
    {
        if (isEncyrptionKeyAntiSaveCheating)
        {
            EncyrptionKey();
        }

        if (isUseAntiMemoryCheating)
        {
            ObscuredCheatingDetector.StartDetection(OnMemoryHackDetected);
        }

        if (isUseSpeedHack)
        {
            // Detector settings are read from SpeedHackDetector.Instance, so that instance must
            // exist when Start runs or the property access throws a NullReferenceException.
            SpeedHackDetector.StartDetection(OnSpeedHackDetected,
                                            SpeedHackDetector.Instance.interval,
                                            SpeedHackDetector.Instance.maxFalsePositives,
                                            SpeedHackDetector.Instance.coolDown);
        }

        if (isUseDllInjection)
        {
        }
    }

    void CheckDeviceLevel()
    {
        // A value outside the three listed cases leaves lockToDevice unchanged.
        switch (deviceLockLevel)
        {
            case DeviceLockLevel.None:
                {
                    ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.None;
                    break;
                }
            case DeviceLockLevel.Soft:
                {
                    ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Soft;
                    break;
                }
            case DeviceLockLevel.Strict:
                {
                    ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Strict;
                    break;
                }
        }
    }
    
    void OnMemoryHackDetected()
    {
    }

    void OnSpeedHackDetected()
    {
    }
    
    void OnInjectionDetected()
    {
    }
    
    /// <summary>
    /// Makes one SetNewCryptoKey call per element of encyrptionkey, and runs only when
    /// isEncyrptionKeyAntiSaveCheating is set.
    /// </summary>
    void EncyrptionKey()
    {
        foreach (var item in encyrptionkey)
        {
            ObscuredPrefs.SetNewCryptoKey(encyrptionkey[item.Length]);
        }
    }
    void ForeignSavesDetected()
    {
        foreignSavesDetected = true;
    }
}
