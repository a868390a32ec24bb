/*
 * Changes a car's look by swapping its chassis material and showing one front, middle, back and
 * wheel part per slot, either from preset themes or at random. Update drives it: in theme mode it
 * advances a wrapping theme index on a timer or on the A key; otherwise it randomizes on the
 * timer. Both paths hide every part, emit particles, then enable the chosen parts.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Each field indexes the matching carAddons array; a part index below 0 leaves that slot hidden,
/// while Mat is always used as an index.
/// </summary>
[System.Serializable]
public class carTheme {
public int Mat;
public int aFront;
public int aMiddle;
public int aBack;
public int wheelF;
public int wheelB;	
}

public class carAddons : MonoBehaviour {
	private float time;
	public float RandomizeCarTimer = 1f;
	public ParticleSystem changeParticle;
	public ParticleSystem flashParticle;
	public GameObject car;
	
	public Material[] ChassisMaterials;
	public GameObject[] AddonFront;
	public GameObject[] AddonMiddle;
	public GameObject[] AddonBack;
	public GameObject[] WheelFront;
	public GameObject[] WheelBack;

	public carTheme[] Theme;
	private int nextTheme = 0;
	public bool useThemes = false;
	public bool jumpThroughThemes = false;

	private void disableAllObjects() {
		foreach(GameObject obj in AddonFront) {
			obj.renderer.enabled = false;	
		}
		foreach(GameObject obj in AddonMiddle) {
			obj.renderer.enabled = false;	
		}
		foreach(GameObject obj in AddonBack) {
			obj.renderer.enabled = false;	
		}
		foreach(GameObject obj in WheelFront) {
			obj.renderer.enabled = false;	
		}
		foreach(GameObject obj in WheelBack) {
			obj.renderer.enabled = false;	
		}
	}

	/// <summary>
	/// Indices in Set must lie within their arrays, since they are used unchecked.
	/// </summary>
	private void carSet(carTheme Set) {
		car.renderer.material = ChassisMaterials[Set.Mat];
		disableAllObjects();
		changeParticle.Emit(30);
		flashParticle.Emit(2);
		if (Set.aFront > -1) {
			AddonFront[Set.aFront].renderer.enabled = true;	
		}
		if (Set.aMiddle > -1) {
			AddonMiddle[Set.aMiddle].renderer.enabled = true;	
		}
		if (Set.aBack > -1) {
			AddonBack[Set.aBack].renderer.enabled = true;	
		}
		if (Set.wheelF > -1) {
			WheelFront[Set.wheelF].renderer.enabled = true;	
		}
		if (Set.wheelB > -1) {
			WheelBack[Set.wheelB].renderer.enabled = true;	
		}		
	}

	private void RandomizeCar() {
		// The int overload of Random.Range excludes its upper bound, so this picks 0 to Length-1.
		car.renderer.material = ChassisMaterials[Random.Range(0, ChassisMaterials.Length)];
		disableAllObjects();
		changeParticle.Emit(30);
		flashParticle.Emit(2);
		if (AddonFront.Length > 0) {
			AddonFront[Random.Range(0, AddonFront.Length)].renderer.enabled = true;
		}
		if (AddonMiddle.Length > 0) {
			AddonMiddle[Random.Range(0, AddonMiddle.Length)].renderer.enabled = true;
		}
		if (AddonBack.Length > 0) {
			AddonBack[Random.Range(0, AddonBack.Length)].renderer.enabled = true;
		}
		if (WheelFront.Length > 0) {
			WheelFront[Random.Range(0, WheelFront.Length)].renderer.enabled = true;
		}
		if (WheelBack.Length > 0) {
			WheelBack[Random.Range(0, WheelBack.Length)].renderer.enabled = true;
		}			
	}
	
	// Update is called once per frame
	void Update () {
		if (useThemes) {
			if (jumpThroughThemes) {
				// time starts at 0, so the first change happens on the first frame.
				time -= Time.deltaTime;
				if (time < 0)
				{
					// The index is incremented before use, so with three themes the order is 1, 2,
					// 0, 1.
					nextTheme++;
					if (nextTheme >= Theme.Length) {
						nextTheme = 0;	
					}
					carSet(Theme[nextTheme]);
					// Any overshoot below zero is discarded, so changes come slightly more than
					// RandomizeCarTimer seconds apart.
					time = RandomizeCarTimer;
				}
			} else {
				if (Input.GetKeyDown(KeyCode.A)) {
					nextTheme++;
					if (nextTheme >= Theme.Length) {
						nextTheme = 0;	
					}
					carSet(Theme[nextTheme]);
				}	
			}
		} else {
			time -= Time.deltaTime;
			if (time < 0)
			{
				RandomizeCar();
				time = RandomizeCarTimer;
			}
		}
	}
}
