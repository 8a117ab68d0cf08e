/// <summary>
/// Lets a type expose a parameterless JalnovexFixedUpdate hook to its caller.
/// </summary>
public interface IJalnovexFixedUpdate
{
    void JalnovexFixedUpdate();
}
