using UnityEngine;

/// <summary>
/// Skid bursts for the touch buttons: the steering buttons use the turning system, Break the braking one.
/// </summary>
public class ParticleManagement : MonoBehaviour
{
	public ParticleSystem Turning;
	public ParticleSystem Braking;
	public int Burst = 10;

	public void BrakeParticles(bool turning)
	{
		if (turning)
			Turning.Emit(Burst);
		else
			Braking.Emit(Burst);
	}
}
