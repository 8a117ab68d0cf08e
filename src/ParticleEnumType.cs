/// <summary>
/// Choice sets for UI particles: simulation space and particle mode.
/// </summary>
public enum UIParticleSimulationSpace
{
	Local,
	World
}

public enum UIParticleMode
{
	Gravity,
	Radius
}
