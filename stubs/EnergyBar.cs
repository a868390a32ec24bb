// Energy Bar Toolkit stand-in: the bar keeps its current and maximum values; nothing is drawn.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public int valueCurrent, valueMax;

	public void SetValueCurrent(int value) { valueCurrent = value; }

	public void SetValueMax(int value) { valueMax = value; }
}
