/*
 * Runs the per-checkpoint time limit, the start countdown, the elapsed race clock and the scoring.
 * GotIt fills the energy bar from InputOptions.SlotTime and starts a one-second CountDown that
 * releases the car through GameManager. Update drains timer while GameManager.Paused is false and
 * ends the race when it runs out. Each checkpoint reached calls INCTimer, which banks points and
 * refills timer, and reaching TotalCPs shows the win panel.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour
{
	public GameManager GM;
	public EnergyBar EB;
	public float timer;
	public UILabel ScoreLabel;
	public UILabel CountDownLabel;
	float startTime;
	public float CurrentTime;
	public UILabel CurrentTimeLabel;
	int Counts = 3;
    public Sounds S;
    public Transform [] M;
    public UILabel FinalL;
    float Scores;
    int CPNumber=0;
    public int TotalCPs;
    public UILabel ScoreWin;
    public UILabel ScoreBestWin;
    public UILabel TimerWin;
    public UILabel TimerBestWin;

	// Use this for initialization
	void Start ()
	{
        timer = InputOptions.SlotTime;
    }

	public void StartGame(){
		int gamesPlayed=PlayerPrefs.GetInt("GamePlayed",0);
		// During the first two games only the counter is raised, and GotIt is not called from
		// here.
		if (gamesPlayed < 2) {
			gamesPlayed++;
			PlayerPrefs.SetInt("GamePlayed",gamesPlayed);
		}
		else
		{
			GotIt();
		}
	}

	public void GotIt(){
        timer = InputOptions.SlotTime;
        Debug.Log("Life time: " + timer);
        // The bar works in whole seconds, so a slot time of 30.7 shows as 30.
        EB.SetValueCurrent((int)timer);
        EB.SetValueMax((int)timer);
        InvokeRepeating ("CountDown", 0.5f, 1);
	}
    void CountDown()
    {
        CountDownLabel.text = "" + Counts;
        S.Play_Go(Counts);
		Counts--;
		// The label shows 3, 2, 1 and 0 one second apart; after 0 the count is -1, so the car is
		// released and the repeat is cancelled.
		if (Counts < 0) {
            MUp();
			startTime = Time.time;
			GM.ActivateCars(true);
			GM.EnableDisable (true);
            S.gameObject.SetActive(false);
			CountDownLabel.text = "";
			CancelInvoke("CountDown");
		}
    }

    public void MUp()
    {
        for (int i = 0; i < M.Length; i++)
        {
            M[i].localPosition = new Vector3(M[i].localPosition.x, 1.3f, M[i].localPosition.z);
        }
    }
	// Update is called once per frame
	void Update ()
	{
		if (GameManager.Paused == true)
						return;
		timer -= Time.deltaTime;
		float hours = Mathf.Floor (timer / 3600);
		float mins = Mathf.Floor (timer / 60);
		float secs = timer % 60;
        EB.SetValueCurrent((int)timer);
		// Once timer falls to zero or below, its remainder is zero or negative and the race is
		// lost.
		if(secs <=0)
		{
            FinalL.text = "You Did Not reach next checkpoint within Time limit";
			GameLose();
		}
		
		CurrentTime = Time.time - startTime;
		hours = Mathf.Floor (CurrentTime / 3600);
		mins = Mathf.Floor (CurrentTime / 60);
		// For example, 125 seconds formats as 00:02:05.
		secs = Mathf.Floor (CurrentTime % 60);
		CurrentTimeLabel.text = string.Format ("{0:00}:{1:00}:{2:00}", hours, mins, secs);
	}

	public void INCTimer ()
	{
        CPNumber++;
        float totalCash= PlayerPrefs.GetFloat("TotalCash",0);
        // Points are the seconds left times the checkpoint's ordinal times 10: 12.5 seconds left
        // at the third checkpoint gives 375. This is added both to the stored TotalCash and to
        // this race's score.
        totalCash=totalCash+(timer*CPNumber*10);
        PlayerPrefs.SetFloat("TotalCash",totalCash);
        Scores = Scores + (timer*CPNumber*10);
		timer = InputOptions.SlotTime;
        ScoreLabel.text = Scores.ToString("F0");
        if (CPNumber >= TotalCPs)
            GameWin();
	}

    void GameWin()
    {
        float BestCash = PlayerPrefs.GetFloat("BestCash", 0);
        if (Scores > BestCash)
        {
            PlayerPrefs.SetFloat("BestCash", Scores);
            BestCash = PlayerPrefs.GetFloat("BestCash", 0);
        }
        ScoreBestWin.text = BestCash.ToString("F0");
        ScoreWin.text = Scores.ToString("F0");

        float hours = Mathf.Floor(CurrentTime / 3600);
        float mins = Mathf.Floor(CurrentTime / 60);
        float secs = Mathf.Floor(CurrentTime % 60);
        TimerWin.text = string.Format("{0:00}:{1:00}:{2:00}", hours, mins, secs);

        float BestTime = PlayerPrefs.GetFloat("BestTime", 0);
        // A stored BestTime of 0 means there is no record yet, so the first win always sets it;
        // after that only a shorter time replaces it.
        if (CurrentTime < BestTime || BestTime == 0)
        {
            PlayerPrefs.SetFloat("BestTime", CurrentTime);
            BestTime = CurrentTime;
        }
        hours = Mathf.Floor(BestTime / 3600);
        mins = Mathf.Floor(BestTime / 60);
        secs = Mathf.Floor(BestTime % 60);
        TimerBestWin.text = string.Format("{0:00}:{1:00}:{2:00}", hours, mins, secs);

        GM.WinGame();
    }

	void GameLose ()
	{
		GM.Endgame ();
	}

    public int TotalCP()
    {
        return TotalCPs;
    }
}
