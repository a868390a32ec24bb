// iTween stand-in: ScaleTo alone, tweening localScale to "scale" over "time" on easeOutCubic, frame by
// frame, through a component on the target; a new tween on the same object replaces the old one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutCubic }

	Vector3 from, to;
	float time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = (Vector3)args["scale"];
		tween.time = (float)args["time"];
		tween.elapsed = 0;
	}

	void Update()
	{
		if (elapsed >= time)
			return;
		elapsed = Math.Min(elapsed + Time.deltaTime, time);
		float left = 1 - elapsed / time;
		transform.localScale = from + (to - from) * (1 - left * left * left);
	}
}
