/*
 * Drives the race level with Host.Run and Host.Do, using the example's own commands, and checks
 * objects, labels, PlayerPrefs and printed lines. Play clears PlayerPrefs and the captured output,
 * points Console at the shared writer and reloads the level. Then sends more commands to the level
 * that is already loaded. All of this state is static, so each test begins with Play and the tests
 * run one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine, PlayerPrefs and GameManager.Paused are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the race level with the example's own scene code and plays the example's commands.
public class RaceTests
{
	/// <summary>
	/// Captures the sound, URL and interstitial lines from Debug.Log for Count.
	/// </summary>
	static readonly StringWriter printed = new StringWriter();
	/// <summary>
	/// Skips the help panel and waits out the countdown: 3 shows after 0.5 s, then a second passes
	/// for each of 2, 1 and the free car.
	/// </summary>
	static readonly string[] Race = { "GameManager StartGame", "GameTimer StartGame", "GameManager CloseHElpPanel", "GameTimer GotIt", "wait 3.5" };

	static void Play(params string[] lines)
	{
		PlayerPrefs.DeleteAll();
		printed.GetStringBuilder().Clear();
		// Set before loading, so lines printed during the load are captured.
		System.Console.SetOut(printed);
		Host.Run(new StringReader(string.Join("\n", lines)));
	}

	static void Then(params string[] lines)
	{
		foreach (string line in lines)
			Host.Do(line);
	}

	static GameObject Find(string path) { return GameObject.Find(path); }
	static T Get<T>(string path) where T : Component { return Find(path).GetComponent<T>(); }
	static string Text(string path) { return Get<UILabel>(path).text; }
	static Rigidbody Car { get { return Get<Rigidbody>("Car0/Car"); } }
	static bool Hud { get { return Get<UIButton>("Race").enabled; } }
	static int Count(string text) { return printed.ToString().Split('\n').Count(l => l.Contains(text)); }

	[Fact]
	public void FirstGameShowsHelpThenGotItCountsDownToTheRace()
	{
		// Without CloseHElpPanel and GotIt, no countdown starts, even after 5 s.
		Play("GameManager StartGame", "GameTimer StartGame", "wait 5");
		Assert.True(Find("HelpPanel").activeSelf);
		Assert.Equal("", Text("CountDown"));
		Then("GameManager CloseHElpPanel", "GameTimer GotIt");
		foreach (string count in new[] { "3", "2", "1" })
		{
			Then(count == "3" ? "wait 0.5" : "wait 1");
			Assert.Equal(count, Text("CountDown"));
			Assert.True(Car.isKinematic);
		}
		Then("wait 1");
		Assert.Equal("", Text("CountDown"));
		Assert.False(Car.isKinematic);
		Assert.True(Hud);
		Assert.Equal(1.3f, Find("Markers/1").transform.localPosition.y);
		Assert.False(Find("CountdownSounds").activeSelf);
		Assert.Equal(3, Count("Sound: tick"));
		Assert.Equal(1, Count("Sound: go"));
	}

	[Fact]
	public void HelpShowsForTwoGamesAndTheThirdCountsDownAtOnce()
	{
		// Only Play clears prefs, so each Restart adds a game. Help shows for the first two games,
		// and on the third the countdown already reads 3.
		Play();
		foreach (bool help in new[] { true, true, false })
		{
			Then("GameManager Restart", "GameManager StartGame", "GameTimer StartGame", "wait 1");
			Assert.Equal(help, Find("HelpPanel").activeSelf);
			Assert.Equal(help ? "" : "3", Text("CountDown"));
			Assert.True(Car.isKinematic);
			Assert.False(Hud);
		}
	}

	[Fact]
	public void CheckpointPaysTimeLeftAndShowsTheNext()
	{
		Play(Race);
		// An enemy's collider does not count.
		Then("wait 10", "CheckPoints/1 OnTriggerEnter Enemy/A0");
		Assert.True(Find("CheckPoints/1").activeSelf);
		Assert.Equal("", Text("Score"));
		Then("CheckPoints/1 OnTriggerEnter Car0/Car");
		// The sums fit checkpoint number × seconds left × 10: 1 × 20 × 10 = 200, then 2 × 20 × 10
		// more for 600. The slot timer resets to 30.
		Assert.Equal("200", Text("Score"));
		Assert.Equal(200f, PlayerPrefs.GetFloat("TotalCash", 0));
		Assert.Equal(30f, Get<GameTimer>("GameTimer").timer);
		Assert.False(Find("CheckPoints/1").activeSelf);
		Assert.True(Find("CheckPoints/2").activeSelf);
		Then("wait 10", "CheckPoints/2 OnTriggerEnter Car0/Car");
		Assert.Equal("600", Text("Score"));
		Assert.False(Find("WinPanel").activeSelf);
	}

	[Fact]
	public void WinShowsScoresAndTimesAndKeepsTheBests()
	{
		Play(Race);
		foreach (int wait in new[] { 10, 20 })
		{
			for (int point = 1; point <= 3; point++)
				Then("wait " + wait, "CheckPoints/" + point + " OnTriggerEnter Car0/Car");
			Assert.True(Find("WinPanel").activeSelf);
			// At 10 s per checkpoint, 200 + 400 + 600 = 1200; at 20 s, 100 + 200 + 300 = 600. The
			// bests keep the first round's values.
			Assert.Equal(wait == 10 ? "1200" : "600", Text("WinPanel/Score"));
			Assert.Equal(wait == 10 ? "00:00:30" : "00:01:00", Text("WinPanel/Time"));
			Assert.Equal("1200", Text("WinPanel/BestScore"));
			Assert.Equal("00:00:30", Text("WinPanel/BestTime"));
			Then("GameManager Restart");
			Then(Race);
		}
	}

	[Fact]
	public void RunningOutOfTimeLosesTheRace()
	{
		Play(Race);
		Then("wait 10");
		// 10 s into the 30 s slot, the bar reads 20 of 30.
		Assert.Equal(20, Get<EnergyBar>("EnergyBar").valueCurrent);
		Assert.Equal(30, Get<EnergyBar>("EnergyBar").valueMax);
		Assert.False(Find("LosePanel").activeSelf);
		Then("wait 20.5");
		Assert.True(Find("LosePanel").activeSelf);
		Assert.Equal("You Did Not reach next checkpoint within Time limit", Text("LosePanel/Final"));
		Assert.Equal(1, Count("Sound: lose"));
		Assert.True(Car.isKinematic);
	}

	[Fact]
	public void PauseHoldsTheRaceAndResumeGoesOn()
	{
		Play(Race);
		Then("wait 5", "GameManager PauseGame", "wait 5");
		// Paused at 5 s, the slot timer holds at 25 and the clock holds at 00:00:05.
		Assert.Equal(25f, Get<GameTimer>("GameTimer").timer);
		Assert.Equal("00:00:05", Text("Time"));
		Assert.True(Car.isKinematic);
		Assert.False(Hud);
		Assert.True(Find("PausePanel").activeSelf);
		Then("GameManager ResumeGame", "wait 1");
		Assert.Equal(24f, Get<GameTimer>("GameTimer").timer);
		Assert.False(Car.isKinematic);
		Assert.True(Hud);
		Assert.False(Find("PausePanel").activeSelf);
	}

	[Fact]
	public void RestartReloadsTheRaceAndMainMenuLoadsTheMenu()
	{
		Play(Race);
		Then("wait 5", "CheckPoints/1 OnTriggerEnter Car0/Car", "GameManager Restart");
		Assert.Equal("", Text("Score"));
		Assert.True(Find("CheckPoints/1").activeSelf);
		Assert.True(Car.isKinematic);
		// Prefs outlive the reload: the 1 × 25 × 10 = 250 paid at 5 s stays, and one game is
		// counted.
		Assert.Equal(250f, PlayerPrefs.GetFloat("TotalCash", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("GamePlayed", 0));
		Then("GameManager MainMenu");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Null(Find("GameManager"));
	}

	[Fact]
	public void BlastShowsTheLosePanelThreeSecondsLater()
	{
		Play(Race);
		// The lose panel is due between 2.9 s and 3.1 s after the blast.
		Then("GameManager BlastTheCar", "wait 2.9");
		Assert.True(Find("Blast").activeSelf);
		Assert.False(Find("LosePanel").activeSelf);
		Then("wait 0.2");
		Assert.True(Find("LosePanel").activeSelf);
	}

	[Fact]
	public void ScoreRefreshAndEnemies()
	{
		Play("GameManager ScoreUpdate", "GameManager ScoreUpdate");
		Assert.Equal("100", Text("MainScore"));
		Find("Car0/Car").transform.localEulerAngles = new Vector3(10, 90, 0);
		Then("GameManager Refresh", "GameManager ActivateEnemies");
		Assert.Equal(0f, Find("Car0/Car").transform.localEulerAngles.y);
		Assert.Equal(1.3f, Find("Markers/0").transform.localPosition.y);
		Assert.NotEqual(Find("Enemy/A0").activeSelf, Find("Enemy/B0").activeSelf);
		Assert.NotEqual(Find("Enemy/A1").activeSelf, Find("Enemy/B1").activeSelf);
	}

	[Fact]
	public void DriveButtonsMoveTheFreeCarOnly()
	{
		// Before the race starts, the car is expected not to move.
		Play("Race OnPress true", "wait 1");
		Assert.Equal(0f, Car.transform.localPosition.z);
		Then(Race);
		Then("wait 1", "Race OnPress false");
		float speed = Car.velocity.z;
		Assert.True(speed > 0);
		Then("Left OnPress true", "wait 0.5");
		// At positive speed, CarUserControl's turn formula lowers the yaw for left steering.
		Assert.True(Car.transform.localEulerAngles.y < 0);
		Then("Left OnPress false", "Right OnPress true", "wait 1", "Right OnPress false", "wait 1");
		// The longer right turn outweighs the left one, and two turning bursts of 10 make 20.
		Assert.True(Car.transform.localEulerAngles.y > 0);
		Assert.Equal(20, Get<ParticleSystem>("Skids/Turning").particleCount);
		// Two Break presses are expected to make one braking burst of 10.
		Then("Break OnPress true", "Break OnPress true", "wait 0.5");
		Assert.InRange(Car.velocity.z, 0.1f, speed - 1);
		Then("wait 2");
		Assert.True(Car.velocity.z < 0);
		Assert.Equal(10, Get<ParticleSystem>("Skids/Braking").particleCount);
	}

	[Fact]
	public void ActiveCheckpointBlinksEveryHalfSecond()
	{
		Play("wait 0.25");
		// The active checkpoint's two children swap every half second.
		Assert.False(Find("CheckPoints/1/0").activeSelf);
		Assert.True(Find("CheckPoints/1/1").activeSelf);
		Then("wait 0.5");
		Assert.True(Find("CheckPoints/1/0").activeSelf);
		Assert.False(Find("CheckPoints/1/1").activeSelf);
	}

	// The chassis material and the parts shown, such as "Blue Front1 Middle1 WheelFront1 WheelBack1".
	static string Looks()
	{
		GameObject car = Find("Car0/Car");
		// The material's name first, then the children with enabled renderers in creation order.
		return string.Join(" ", new[] { car.renderer.material.name }.Concat(Engine.Objects
			.Where(o => o.transform.parent == car.transform && o.renderer != null && o.renderer.enabled).Select(o => o.name)));
	}

	[Fact]
	public void CarLooksChangeByTimerOrByTheme()
	{
		Play("wait 2");
		Assert.Equal(60, Get<ParticleSystem>("Car0/Car/Change").particleCount);
		Assert.Equal(4, Get<ParticleSystem>("Car0/Car/Flash").particleCount);
		// Only the slots are compared, one part shown in each, with the index digits trimmed.
		Assert.Equal(new[] { "Front", "Middle", "Back", "WheelFront", "WheelBack" }, Looks().Split(' ').Skip(1).Select(p => p.TrimEnd('0', '1')));
		// Pressing A for one frame steps the theme: Blue for theme 1 first, then Red for theme 0,
		// whose -1 shows no middle part.
		Then("set Car0/Car useThemes true", "key A", "wait 0.02");
		Assert.Equal("Blue Front1 Middle1 WheelFront1 WheelBack1", Looks());
		Then("key A", "wait 0.02");
		Assert.Equal("Red Front0 Back0 WheelFront0 WheelBack0", Looks());
		// With jumpThroughThemes set, the theme flips on its own: Blue at 0.5 s, Red a second
		// later.
		Then("set Car0/Car jumpThroughThemes true", "wait 0.5");
		Assert.StartsWith("Blue", Looks());
		Then("wait 1");
		Assert.StartsWith("Red", Looks());
	}

	[Fact]
	public void PromotionPulsesOpensStoresAndCloses()
	{
		Play("wait 1.5");
		// The picture's scale is mid-tween at 1.5 s, reaches 0.2 by 2 s and is back at 1 by 3 s,
		// checked to four decimals.
		Assert.InRange(Find("Promo/Pic").transform.localScale.x, 0.21f, 0.99f);
		Then("wait 0.5");
		Assert.Equal(0.2f, Find("Promo/Pic").transform.localScale.x, 4);
		Then("wait 1");
		Assert.Equal(1f, Find("Promo/Pic").transform.localScale.x, 4);
		// Each store button prints one OpenURL line, and CancelPromo deactivates Promo.
		Then("Promo Cross_MainMenu", "Promo Cross_Store1", "Promo Cross_Store2", "Promo CancelPromo");
		foreach (string game in new[] { "promogame1", "promogame2", "promogame3" })
			Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/details?id=com.example." + game));
		Assert.False(Find("Promo").activeSelf);
	}

	[Fact]
	public void InterstitialShowsAtStartAndOnPopularGames()
	{
		Play();
		Assert.Equal(1, Count("interstitial shows"));
		Then("Ads PopularGames");
		Assert.Equal(2, Count("interstitial shows"));
	}

	[Fact]
	public void TheSelectedCarIsActivatedAndDriven()
	{
		Play();
		// Set after loading, so the choice takes effect only after Restart's reload. Car1/Car is
		// read directly because the Car property reads Car0.
		PlayerPrefs.SetInt("SelectedCar", 1);
		Then("GameManager Restart");
		Then(Race);
		Then("Race OnPress true", "wait 1");
		Assert.False(Find("Car0").activeSelf);
		Assert.True(Get<Rigidbody>("Car1/Car").velocity.z > 0);
	}
}
