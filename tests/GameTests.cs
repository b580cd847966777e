using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game on the menu as example/ does and plays it with its commands.
/// </summary>
public class GameTests {
	
	/// <summary>
	/// A new temp file per test keeps highscores written by one test out of the next. Every click
	/// position below assumes this 960x600 size; the wide-screen test scales them, e.g. 480,360
	/// becomes 640,432.
	/// </summary>
	public GameTests () {
		PlayerPrefs.path = Path.GetTempFileName();
		Screen.width = 960;
		Screen.height = 600;
		Game.Start();
	}
	
	/// <summary>
	/// Commands run in the given order, so a later click sees the state left by an earlier wait.
	/// </summary>
	static void run (params string[] commands) {
		foreach (string command in commands)
			Game.Command(command);
	}
	
	static GameObject find (string name) { return GameObject.Find(name); }
	static string text (string name) { return find(name).guiText.text; }
	static TexCoord texel (int x, int y) { return new TexCoord { x = x, y = y }; }
	/// <summary>
	/// Filters the records in Host.drawn by kind and keeps their order, so an array compare also
	/// checks the order of the GUI labels or fields.
	/// </summary>
	static string[] drawn (string kind) { return Host.drawn.Where(d => d.kind == kind).Select(d => d.text).ToArray(); }
	
	// Start, then the pond's clock runs past the first-tap window.
	static void pond () { run("click 480 360", "wait 0.5"); }
	
	/// <summary>
	/// The goal is set after the first tap, so that the following two seconds of play end in a win
	/// at exactly 300 power.
	/// </summary>
	static void win () {
		pond();
		run("click 818 482");
		PowerBar.instance.goalPower = 300.0f;
		run("wait 2");
	}
	
	[Fact]
	public void StartLoadsThePondAndQuitTheMenu () {
		pond();
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(find("Pond"));
		// Level 0 is the menu and level 1 the pond; 48,36 leads back to the menu.
		run("click 48 36");
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(find("Start"));
	}
	
	[Fact]
	public void HoverShowsTheHoverSprite () {
		SpriteRenderer hover = find("Start").GetComponent<SpriteRenderer>();
		// 480,360 is the same spot that starts the game, so the hover sprite belongs to the Start
		// button.
		run("move 480 360");
		Assert.True(hover.enabled);
		run("move 10 10");
		Assert.False(hover.enabled);
	}
	
	[Fact]
	public void TapRaisesWavesAndStartsTheTimerAndASecondTapAddsHalf () {
		pond();
		Assert.False(Timer.running);
		// Two far texels in still water; each height is read four frames after its press.
		run("click 818 482", "wait 0.06");
		float first = Terrain.instance.GetHeight(texel(170, 100));
		run("click 818 98", "wait 0.06");
		Assert.True(Timer.running);
		Assert.True(first > 1.0f);
		// Exact equality works only if both texels are untouched by other waves; for example, a
		// first height of 2.0 requires exactly 1.0 at the second.
		Assert.Equal(first * 0.5f, Terrain.instance.GetHeight(texel(170, 20)));
	}
	
	[Fact]
	public void OscillomaticDrivesItsTexelAndOscillator () {
		pond();
		Oscillomatic oscillomatic = UnityEngine.Object.FindObjectsOfType<Oscillomatic>()[0];
		TexCoord at = Terrain.instance.GetTexCoord(oscillomatic.transform.position);
		Transform oscillator = oscillomatic.transform.FindChild("Oscillator");
		float height = 0.0f, y = 0.0f;
		// The largest absolute value over 60 frames is kept, because any single frame may fall
		// near a zero of the oscillation.
		for (int i = 0; i < 60; i++) {
			Host.Frame();
			height = Math.Max(height, Math.Abs(Terrain.instance.GetHeight(at)));
			y = Math.Max(y, Math.Abs(oscillator.localPosition.y));
		}
		Assert.True(height > 50.0f);
		// The expected amplitude is 70 × 0.0007 = 0.049, within 0.002.
		Assert.Equal(70.0f * 0.0007f, y, 0.002f);
	}
	
	[Fact]
	public void GeneratorGainsPowerAndTurnsItsSpinner () {
		pond();
		Generator generator = UnityEngine.Object.FindObjectsOfType<Generator>()[0];
		// Only the z component of the spinner's quaternion is compared; any turn about the z axis
		// changes it.
		float angle = generator.spinner.rotation.z;
		run("wait 2");
		Assert.True(generator.GetPower() > 40.0f);
		Assert.NotEqual(angle, generator.spinner.rotation.z);
	}
	
	[Fact]
	public void PowerBarSumsTheGeneratorsAndMoves () {
		pond();
		run("wait 2");
		float sum = UnityEngine.Object.FindObjectsOfType<Generator>().Sum(g => g.GetPower());
		Host.Frame();
		float power = PowerBar.instance.GetPower();
		// The bar shows ten times the generator sum, read one frame after the sum was taken.
		Assert.Equal(sum * 10.0f, power, 0.01f);
		// The bar's x maps power 0..9001 onto -16..0; for example, 4500.5 power gives -8.
		Assert.Equal(-16.0f + 16.0f * power / 9001.0f, find("PowerBar").transform.position.x, 0.01f);
		// The shown number only has to lie within 20% of the power.
		Assert.Equal(power, int.Parse(text("Power")), power * 0.2f);
	}
	
	[Fact]
	public void ChargesGrowWithPowerEveryThreeQuartersOfASecond () {
		pond();
		run("wait 10");
		int before = Charges.instance.GetCharges();
		run("wait 7.5");
		// Ten ticks of 0.003 times the steady power of the first generator.
		Assert.Equal(0.03f * PowerBar.instance.GetPower(), Charges.instance.GetCharges() - before, 2.0f);
		Assert.Equal("" + Charges.instance.GetCharges(), text("Charges"));
	}
	
	[Fact]
	public void BuyingTakesThePriceOrShowsTheOverlay () {
		pond();
		Assert.True(find("Overlay").renderer.enabled);
		run("click 888 60");
		Assert.False(find("ShopPlacer"));
		Charges.instance.chargesGainRate = 1.0f;
		run("wait 1");
		Assert.False(find("Overlay").renderer.enabled);
		// Prices rise by 20 after each buy and stay at 100; each round places the bought item at
		// 818,482 so that the next buy can start.
		foreach (string next in new[] { "20", "40", "60", "80", "100", "100" }) {
			int charges = Charges.instance.GetCharges(), price = int.Parse(text("Price"));
			// Pressing the mouse and stepping exactly one frame checks the charges right after the
			// purchase frame.
			Host.Mouse(888, 60, true);
			Host.Frame();
			Assert.Equal(charges - price, Charges.instance.GetCharges());
			Assert.Equal(next, text("Price"));
			Assert.True(find("ShopPlacer"));
			Assert.False(find("Buy").GetComponent<Collider2D>().enabled);
			run("click 818 482");
		}
	}
	
	[Fact]
	public void PlacingRefusesBlockersAndPlacesOnFreeWater () {
		pond();
		Charges.instance.chargesGainRate = 1.0f;
		run("wait 1", "click 888 60");
		Assert.True(find("Blocker").renderer.enabled);
		// 242,420 is on the blocker, so the generator count stays at one and the placer remains.
		run("click 242 420");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Generator>());
		Assert.True(find("ShopPlacer"));
		run("click 262 428", "wait 2");
		Generator placed = UnityEngine.Object.FindObjectsOfType<Generator>()[1];
		// Free water at 262,428 maps to texel 54,89.
		Assert.Equal(new TexCoord { x = 54, y = 89 }, placed.texCoord);
		Assert.True(placed.GetPower() > 5.0f);
		Assert.Same(placed.transform, placed.spinner.parent);
		Assert.False(find("ShopPlacer"));
		Assert.False(find("Blocker").renderer.enabled);
		Assert.True(find("Buy").GetComponent<Collider2D>().enabled);
	}
	
	[Fact]
	public void TimerCountsFromTheFirstTouch () {
		pond();
		Assert.Equal(0.0f, Timer.time);
		run("click 818 482", "wait 2");
		Assert.Equal(2.02f, Timer.time, 0.001f);
		// The text shows minutes, seconds and tenths: 2.02 s reads 0:02.0, and 65.5 s reads
		// 1:05.5.
		Assert.Equal("0:02.0", text("Timer"));
		Assert.Equal("1:05.5", Timer.GetTimeAsText(65.5f));
	}
	
	[Fact]
	public void WinningStopsAtTheGoalAndShowsTheTime () {
		win();
		// The time is taken after the win, so a further second of play must leave it unchanged.
		float time = Timer.time;
		run("wait 1");
		Assert.True(PowerBar.isWin);
		Assert.Equal(300.0f, PowerBar.instance.GetPower());
		Assert.Equal(time, Timer.time);
		Assert.Equal(text("Timer"), text("WinScore"));
	}
	
	// Wins the pond and posts the time under the name.
	static void post (string name) {
		// Restarting puts each post on the menu before it wins again; level 2 is the post form.
		Game.Start();
		win();
		run("click 480 210");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(new[] { "Name" }, drawn("field"));
		run("click 500 355", "type " + name, "click 620 220", "wait 0.02");
	}
	
	[Fact]
	public void PostingInsertsTheTimeInOrder () {
		CultureInfo culture = CultureInfo.CurrentCulture;
		// A device that writes a comma for the decimal point.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			// Scores are seconds with a point, and they must still parse under de-DE: 0.1 shows as
			// 0:00.1 and 99 as 1:39.0.
			PlayerPrefs.SetString("highscore_names", "Ann,Dee");
			PlayerPrefs.SetString("highscore_scores", "0.1,99");
			// All runs win in the same time, so each later one is an equal time; a comma in a name is dropped.
			foreach (string name in new[] { "Cy", "Eve", "Jo,Al" })
				post(name);
			string time = Timer.GetTimeAsText();
			// Equal times go ahead of older ones, so the latest post, JoAl, comes first among
			// them.
			Assert.Equal("Ann,JoAl,Eve,Cy,Dee", PlayerPrefs.GetString("highscore_names"));
			Assert.Empty(drawn("field"));
			Assert.Contains("Ann\nJoAl\nEve\nCy\nDee\n", drawn("label"));
			Assert.Contains("0:00.1\n" + time + "\n" + time + "\n" + time + "\n1:39.0\n", drawn("label"));
			// An empty name as the first entry is kept by the next post.
			PlayerPrefs.SetString("highscore_names", "");
			PlayerPrefs.SetString("highscore_scores", "");
			post("");
			Assert.Contains(time + "\n", drawn("label"));
			post("Cy");
			// The stored list is Cy followed by the earlier empty name.
			Assert.Equal("Cy,", PlayerPrefs.GetString("highscore_names"));
			Assert.Contains(time + "\n" + time + "\n", drawn("label"));
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}
	
	[Fact]
	public void HighscoresFromTheMenuListNamesAndTimes () {
		run("click 480 240");
		Assert.Equal(new[] { "", "" }, drawn("label"));
		PlayerPrefs.SetString("highscore_names", "Bob,Ann");
		PlayerPrefs.SetString("highscore_scores", "5,75.3");
		// 72,42 goes back to the menu, so the list is read anew: 5 becomes 0:05.0 and 75.3 becomes
		// 1:15.3.
		run("click 72 42", "click 480 240");
		Assert.Equal(new[] { "Bob\nAnn\n", "0:05.0\n1:15.3\n" }, drawn("label"));
		Assert.Empty(drawn("field"));
	}
	
	[Fact]
	public void MusicBoostFollowsPowerAndStaysOne () {
		Host.Frame();
		AudioSource boost = find("Music").GetComponents<AudioSource>()[1];
		Assert.Equal(0.0f, boost.volume);
		pond();
		// The second music source's volume equals power / 9001.
		Assert.Equal(PowerBar.instance.GetPower() / 9001.0f, boost.volume);
		Assert.True(boost.volume > 0.0f);
		run("click 48 36");
		// One Music object survives the return to the menu, and its boost drops to 0.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Music>());
		Assert.Equal(0.0f, boost.volume);
	}
	
	[Fact]
	public void WobblerFollowsTheWave () {
		pond();
		Transform buoy = find("Buoy").transform;
		run("click 600 120");
		float moved = 0.0f;
		for (int i = 0; i < 30; i++) {
			Host.Frame();
			// The buoy's rest height is taken as y = -3.
			moved = Math.Max(moved, Math.Abs(buoy.position.y + 3.0f));
		}
		Assert.True(moved > 0.01f);
	}
	
	[Fact]
	public void WideScreenKeepsTheLayoutTo1610 () {
		Screen.width = 1280;
		Screen.height = 720;
		Game.Start();
		run("click 640 432");
		Assert.Equal(34, find("Power").guiText.fontSize);
		// Layout is fitted to 16:10 on a 16:9 screen: 1.6 / (1280/720) = 0.9, so Power sits at x =
		// 0.5 - 0.4 × 0.9 = 0.14.
		Assert.Equal(0.5f - 0.4f * 1.6f / (1280.0f / 720.0f), find("Power").transform.position.x, 0.001f);
		run("click 122 43", "click 640 288");
		Assert.Equal(1.6f / (1280.0f / 720.0f), find("PostForm").transform.localScale.x, 0.001f);
	}
	
	[Fact]
	public void Md5SumIsUppercaseHex () {
		run("click 480 240");
		// The Highscore component exists only on the highscore screen, hence the click first.
		Assert.Equal("900150983CD24FB0D6963F7D28E17F72", find("Highscore").GetComponent<Highscore>().Md5Sum("abc"));
	}
}
