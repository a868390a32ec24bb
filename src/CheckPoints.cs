using UnityEngine;

public class CheckPoints : MonoBehaviour
{
	public GameTimer GT;
	float CheckTimer = 0;
	float distance;
	int i=0;
	bool once=true;
	// Use this for initialization
	void Start ()
	{
		InvokeRepeating ("change", 0.1f, 0.5f);
	}

	/// <summary>
	/// Flips between children "0" and "1" every half second, so one shows at a time.
	/// </summary>
	void change ()
	{
		transform.FindChild (""+i).gameObject.SetActive (false);
		i=(i+1)%2;
		transform.FindChild (""+i).gameObject.SetActive (true);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}


	void OnTriggerEnter (Collider other)
	{

		if (other.transform.root.name != "Enemy" && once) {
			// Checkpoints must be named by index, since the next one is found by the sibling name
			// index+1.
			int index=int.Parse(transform.name);
			if(index < GT.TotalCP()){
				transform.parent.FindChild((index+1)+"").gameObject.SetActive(true);
			}
			once=false;
			GT.INCTimer ();
			gameObject.SetActive (false);
		}		
	}
}
