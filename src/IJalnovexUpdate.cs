/// <summary>
/// Lets a type expose a parameterless JalnovexUpdate hook to its caller.
/// </summary>
public interface IJalnovexUpdate
{
    void JalnovexUpdate();
}
