/*
 * Static wrappers around the runtime's memory calls: one forces managed garbage collection, one
 * unloads every asset that nothing references, and two unload one given asset. They keep no state,
 * so the caller chooses when and in what order to call them.
 */
using UnityEngine;

/// <summary>
/// Method for memory optimize, etc. Collect Memory
/// </summary>
public static class JalnovexOptimize {

    //= function ==================================================================
    #region function

    /// <summary>
    /// Explicit call to the garbage collector
    /// </summary>
    public static void CollectMemory()
    {
        System.GC.Collect();
    }

    /// <summary>
    /// Call Resources.UnloadUnusedAssets
    /// WARNING: When a texture is destroyed it will still remain 
    /// in memory until Resources.UnloadUnusedAssets is called.
    /// </summary>
    public static void UnloadAsset()
    {
        // The returned AsyncOperation is discarded, so this call does not wait for the unloading
        // to finish.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Free the memory of this texture
    /// </summary>
    /// <param name="texture"></param>
    public static void UnloadTexture(Texture texture)
    {
        // Unloads the given asset by itself, without scanning for other unused assets.
        Resources.UnloadAsset(texture);
    }

    /// <summary>
    /// Free the memory of this object
    /// </summary>
    /// <param name="obj"></param>
    public static void UnloadObject(Object obj)
    {
        Resources.UnloadAsset(obj);
    }
    #endregion
}
