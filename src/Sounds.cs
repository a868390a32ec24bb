using UnityEngine;

/// <summary>
/// Plays the race's sounds through the AudioSource on the same object.
/// </summary>
public class Sounds : MonoBehaviour
{
	public AudioClip Tick;
	public AudioClip Go;
	public AudioClip Lose;

	/// <summary>
	/// The countdown calls this with 3, 2 and 1, each a tick, then with 0 for the go sound.
	/// </summary>
	public void Play_Go(int count)
	{
		audio.PlayOneShot(count > 0 ? Tick : Go);
	}

	public void Play_GameLose()
	{
		audio.PlayOneShot(Lose);
	}
}
