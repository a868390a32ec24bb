/// <summary>
/// SlotTime is the seconds allowed to reach each checkpoint. It stays under 60, since GameTimer ends
/// the race once timer % 60 drops to zero.
/// </summary>
public class InputOptions
{
	public static float SlotTime = 30;
}
