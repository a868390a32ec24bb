/*
 * Controls the race scene's state: the selected car, the HUD buttons, the pause, lose and win
 * panels, the score label and scene reloads. The static Paused flag is shared with other scripts
 * such as GameTimer, which stops its clock while it is true. EnableDisable and ActivateCars both
 * rewrite Paused, so whichever runs last decides its value. The car in use is the SelectedCar
 * PlayerPrefs index into CarsToDisplay, and its child named Car is frozen or released by toggling
 * its rigidbody's isKinematic.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static bool Paused = false;
    public UIPanel pause;
    public UIPanel LoseGame;
    public UIPanel Wingame;
    public UILabel MainScore;
    public UIPanel HelpPanel;
    public GameObject[] HudElements;
    public Sounds S;
    public GameObject[] CarsToDisplay;
    private GameObject ActiveCar;
    public GameObject[] EnemyCarsToDisplay;
    public GameObject[] EnemyCarsToDisplay2;
    public int TotalEnemies;
    public GameTimer GT;
    private int Scores;
    public GameObject BlastParticles;

    // Use this for initialization
    void Awake()
    {
        // ActivateCars must run first because it assigns ActiveCar, which the next line uses. It
        // also freezes the car until GameTimer's countdown releases it.
        ActivateCars(false);
        ActiveCar.SetActive(true);
        EnableDisable(false);
    }

    void Start()
    {
        Time.timeScale = 1;
    }

    public void ActivateEnemies()
    {
        for (int i = 0; i < EnemyCarsToDisplay.Length; i++)
        {
            // With int arguments Random.Range excludes the upper bound, so v is 0 or 1 and each
            // slot shows one of its two variants. EnemyCarsToDisplay2 needs at least as many
            // entries as EnemyCarsToDisplay.
            int v = Random.Range(0, 2);
            if (v == 0)
            {
                EnemyCarsToDisplay[i].SetActive(true);
            }
            else
            {
                EnemyCarsToDisplay2[i].SetActive(true);
            }
        }
    }

    public void StartGame()
    {
        int gamesPlayed = PlayerPrefs.GetInt("GamePlayed", 0);
        // Help appears only for the first two games; GameTimer.StartGame counts those games in the
        // same GamePlayed key.
        if (gamesPlayed < 2)
        {
            HelpPanel.gameObject.SetActive(true);
        }
    }

    public GameObject GetActiveCar()
    {
        int car = PlayerPrefs.GetInt("SelectedCar", 0);
        return CarsToDisplay[car];
    }

    public void CloseHElpPanel()
    {
        HelpPanel.gameObject.SetActive(false);
    }

    public void Refresh()
    {
        int car = PlayerPrefs.GetInt("SelectedCar", 0);
        CarsToDisplay[car].transform.FindChild("Car").localEulerAngles = new Vector3(0, 0, 0);
        GT.MUp();
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void ScoreUpdate()
    {
        // Each call adds a fixed 50, so three calls show 150.
        Scores = Scores + 50;
        MainScore.text = "" + Scores;
    }

    public void PauseGame()
    {
        Paused = true;
        EnableDisable(false);
        pause.gameObject.SetActive(true);
        ActivateCars(false);
    }

    public void ResumeGame()
    {
        ActivateCars(true);
        Paused = false;
        EnableDisable(true);
        pause.gameObject.SetActive(false);
    }

    public void MainMenu()
    {
        Paused = false;
        EnableDisable(true);
        LoseGame.gameObject.SetActive(false);
        pause.gameObject.SetActive(false);
        Application.LoadLevel("MainMenu");
    }

    public void Restart()
    {
        EnableDisable(true);
        pause.gameObject.SetActive(false);
        LoseGame.gameObject.SetActive(false);
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Endgame()
    {
        ActivateCars(false);
        Paused = true;
        S.Play_GameLose();
        EnableDisable(false);
        LoseGame.gameObject.SetActive(true);
    }

    public void BlastTheCar()
    {
        BlastParticles.SetActive(true);
        // Leaves three seconds for the blast particles before the lose panel appears.
        Invoke("Endgame", 3);
    }

    public void WinGame()
    {
        Paused = true;
        EnableDisable(false);
        Wingame.gameObject.SetActive(true);
    }

    public void EnableDisable(bool val)
    {
        // Disabling the HUD also sets Paused, which stops GameTimer's clock.
        Paused = !val;
        for (int i = 0; i < HudElements.Length; i++)
        {
            HudElements[i].GetComponent<UIButton>().enabled = val;
        }
    }

    public void ActivateCars(bool val)
    {
        Paused = !val ;
        int car = PlayerPrefs.GetInt("SelectedCar", 0);
        CarsToDisplay[car].transform.FindChild("Car").rigidbody.isKinematic = !val;
        ActiveCar = CarsToDisplay[car];
    }
}
