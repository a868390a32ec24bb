/*
 * Makes Pic pulse and opens external store pages. Start schedules Anim every second, and each call
 * tweens Pic's local scale, over one second, to the other of full size and one-fifth size. The
 * remaining public methods open a page or hide this object.
 */
using UnityEngine;

public class CrossPromotion : MonoBehaviour {
	public GameObject Pic;
	bool alter = true;
	void Start () {
		InvokeRepeating ("Anim", 1, 1);
	}
	
	void Anim()
	{

		// The flag starts true, so the first call, one second after Start, shrinks Pic.
		alter = !alter;
		if (alter)
			iTween.ScaleTo (Pic, iTween.Hash ("scale", Vector3.one, "islocal", true,"easetype",iTween.EaseType.easeOutCubic, "time", 1f));

		else
			iTween.ScaleTo (Pic, iTween.Hash ("scale", new Vector3 (0.2f, 0.2f, 1), "islocal", true,"easetype",iTween.EaseType.easeOutCubic,"time", 1f));


	}
	// Update is called once per frame
	void Update () {
	
	}


	public void Cross_MainMenu()
	{

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.promogame1");

	}

	public void Cross_Store1()
	{

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.promogame2");

	}

	public void Cross_Store2()
	{
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.promogame3&hl=en");


	}



	public void CancelPromo()
	{

		// Deactivates only this object.
		gameObject.SetActive (false);

	}


}
