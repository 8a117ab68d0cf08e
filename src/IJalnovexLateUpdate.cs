/// <summary>
/// Lets a type expose a parameterless JalnovexLateUpdate hook to its caller.
/// </summary>
public interface IJalnovexLateUpdate
{
    void JalnovexLateUpdate();
}
