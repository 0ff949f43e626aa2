/*
 * Each test builds its own state through the same Scenes builders and helpers that Program uses.
 * The constructor undoes what outlives a scene load: it destroys the kept music objects, clears
 * PlayerPrefs, resets Music.now_volume from the now empty prefs, and loads the title. A test can
 * therefore assume a first-launch title screen with no saved data. Parallel runs are switched off
 * because Engine, PlayerPrefs and the scripts' statics are shared across tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of JOBS.md, then the branches it rests on, each through the scenes that example/
/// builds. The engine stand-in is static, so each test starts from a fresh title screen load.
/// </summary>
public class GameTests
{
	public GameTests()
	{
		Register();
		// These objects are marked kept, so LoadLevel never removes them; destroying and nulling
		// them lets the title load below build them fresh.
		if (MusicIndex.go != null) UnityEngine.Object.Destroy(MusicIndex.go);
		if (MusicIndex.oneTime != null) UnityEngine.Object.Destroy(MusicIndex.oneTime);
		MusicIndex.go = MusicIndex.oneTime = null;
		// This must come before the MusicPower read so that the volume is taken with no save
		// present, which PlayerDataIsKeptInPlayerPrefs shows is 0.5.
		PlayerPrefs.DeleteAll();
		Music.now_volume = InfoVo.Instance.MusicPower;
		Load("0_OpenScene");
	}

	/// <summary>Each button, clicked on a fresh load of the screen, opens its scene through 1_LoadScene.</summary>
	static void OpensFrom(string screen, params (string button, string scene)[] routes)
	{
		foreach (var (button, scene) in routes)
		{
			Load(screen);
			Click(button);
			// The click must first land on 1_LoadScene with Loading.LevelName already set to the
			// target.
			Assert.Equal(("1_LoadScene", scene), (Application.loadedLevelName, Loading.LevelName));
			// Two frames are enough for the loading screen to open the target scene.
			Run(0.2f);
			Assert.Equal(scene, Application.loadedLevelName);
		}
	}

	[Fact]
	public void TitleShowsSavedMoneyAndGoldAndOpensScreens()
	{
		InfoVo.Instance.money = 1200;
		InfoVo.Instance.gold = 30;
		Load("0_OpenScene");
		Assert.Equal(("1200", "30"), (Text("Money"), Text("Gold")));
		OpensFrom("0_OpenScene", ("Play", "6_EquitScene"), ("AddBtn", "16_ShopScene"));
	}

	[Fact]
	public void OptionAndBackSlideTheButtonsAndMoveTheSettings()
	{
		Click("Option");
		Run(0.1f);
		Assert.InRange(Pos("Buttons").y, -361 + 1, -264 - 1);
		Run(0.2f);
		Assert.Equal((new Vector3(-640, -361, 0), new Vector3(0, 10, 0)), (Pos("Buttons"), Pos("Setting")));
		Assert.NotNull(GameObject.Find("Back"));
		Click("Back");
		Run(0.3f);
		Assert.Equal((new Vector3(-640, -264, 0), new Vector3(-1000, 1000, 0)), (Pos("Buttons"), Pos("Setting")));
		Assert.Null(GameObject.Find("Back"));
	}

	[Fact]
	public void CameraOrbitsAndDragsChangeItsSpeedAndDirection()
	{
		var camera = Get<Camera>("Main Camera").transform;
		float start = camera.eulerAngles.y;
		Run(1);
		// The idle orbit is 0.3 degrees a second; Drag(0.1f) leaves it unchanged, so two seconds
		// give 0.6.
		Assert.Equal(start + 0.3f, camera.eulerAngles.y, 3);
		Drag(0.1f);
		Run(1);
		Assert.Equal(start + 0.6f, camera.eulerAngles.y, 3);
		Drag(5);
		Run(1);
		Assert.Equal(start + 0.6f + 0.4017f, camera.eulerAngles.y, 3);
		Run(1);
		// 0.6 + 0.4017 + 0.3 = 1.3017: the faster turn lasts only the second after the drag, then
		// drops back to 0.3.
		Assert.Equal(start + 1.3017f, camera.eulerAngles.y, 3);
		start = camera.eulerAngles.y;
		Drag(-5);
		Run(1);
		Assert.Equal(start - 0.4017f, camera.eulerAngles.y, 3);
	}

	[Fact]
	public void CameraTurnsBackAt32Degrees()
	{
		var camera = Get<Camera>("Main Camera").transform;
		camera.localEulerAngles = new Vector3(0, 31.99f, 0);
		Run(0.1f);
		Assert.True(camera.eulerAngles.y > 32);
		Run(1);
		// One frame takes 31.99 past 32 (plus 0.03), after which it turns back at 0.3 a second:
		// 32.02 - 0.3.
		Assert.Equal(31.99f + 0.03f - 0.3f, camera.eulerAngles.y, 3);
	}

	[Fact]
	public void ServicesReachTheirStandIns()
	{
		var output = new StringWriter();
		var console = Console.Out;
		// The services write to Console, so redirecting it captures their lines; finally restores
		// the writer even if a click throws.
		Console.SetOut(output);
		try
		{
			Click("Ranking");
			Click("Achievement");
			Click("LogOut");
			// Added just before Run, because Engine.Frame clears keysUp after every frame.
			Engine.keysUp.Add(KeyCode.Escape);
			Run(0.1f);
		}
		finally { Console.SetOut(console); }
		Assert.Equal(new[] { "Social: leaderboard UI asked for", "Social: achievements UI asked for", "Google Play Games: signed out", "Chartboost: more apps page asked for at Default" },
			output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}

	/// <summary>
	/// Each entry is a stat's starting value and its upgrade step, saved under "Gun"+stat and
	/// "Num"+stat.
	/// </summary>
	static readonly (string stat, float value, float add)[] stats = { ("Body", 40, 6), ("Hit", 50, 7), ("Attack", 45, 5), ("Damn", 60, 8) };

	[Fact]
	public void UpgradeScreenSeedsPreviewsAndSpendsGold()
	{
		Load("6_EquitScene");
		foreach (var (stat, value, add) in stats)
		{
			// Loading the screen seeds each stat's value pref with its base value and its count
			// pref with 1, and shows value/100 on both sliders.
			Assert.Equal((value, 1f), (PlayerPrefs.GetFloat("Gun" + stat), PlayerPrefs.GetFloat("Num" + stat)));
			Assert.Equal((value.ToString(), value / 100, value / 100), (Text($"Gun/Gun{stat}/Value"), Get<UISlider>($"Gun/Gun{stat}/cur_slider").value, Get<UISlider>($"Gun/Gun{stat}/nex_slider").value));
		}
		foreach (var (stat, value, add) in stats)
		{
			Click("Btn" + stat);
			// For example, Body shows "+6" and a next slider of (40 + 6) / 100 = 0.46.
			Assert.Equal(("+" + add, "Level 1", (value + add) / 100), (Text($"Gun/Gun{stat}/Add"), Text("Level"), Get<UISlider>($"Gun/Gun{stat}/nex_slider").value));
			// Selecting a stat leaves exactly one Add label active, namely the selected one.
			Assert.Single(stats, s => Get<UILabel>($"Gun/Gun{s.stat}/Add").gameObject.activeSelf);
		}
		Run(0.5f);
		Assert.Equal(new Vector3(531, -170, 0), Pos("UpdateBtn"));
		InfoVo.Instance.gold = 150;
		Click("UpdateBtn");
		// Damn was selected last: 150 gold drops to 50, GunDamn rises from 60 by 8 to 68, NumDamn
		// becomes 2, and the label reads "Level 2".
		Assert.Equal(("50", 68f, 2f, "68", "Level 2"), (Text("Gold"), PlayerPrefs.GetFloat("GunDamn"), PlayerPrefs.GetFloat("NumDamn"), Text("Gun/GunDamn/Value"), Text("Level")));
	}

	[Fact]
	public void UpgradeIsRefusedAtExactly100Gold()
	{
		Load("6_EquitScene");
		InfoVo.Instance.gold = 100;
		Click("BtnBody");
		Click("UpdateBtn");
		// Exactly 100 gold buys nothing and leaves the stats unchanged, so the test pins the rule
		// at more than 100.
		Assert.Equal((100, 40f, 1f), (InfoVo.Instance.gold, PlayerPrefs.GetFloat("GunBody"), PlayerPrefs.GetFloat("NumBody")));
	}

	[Fact]
	public void UpgradeScreenOpensMissionsShopAndTitle()
	{
		OpensFrom("6_EquitScene", ("BtnPlay", "2_MissionScene"), ("AddBtn", "16_ShopScene"), ("Back", "0_OpenScene"));
	}

	[Fact]
	public void GunModelSpinsTenDegreesASecond()
	{
		Load("6_EquitScene");
		float start = Get<Transform>("GunModel").localEulerAngles.y;
		Run(1);
		// Ten 0.1 s frames at 10 degrees a second.
		Assert.Equal(start + 10, Get<Transform>("GunModel").localEulerAngles.y, 3);
	}

	[Fact]
	public void ShopNumbersItsButtonsAndSellsGold()
	{
		Load("16_ShopScene");
		// Each label reads "number, type, two spaces, number", and the button names are the
		// numbers 0–2 and 10–12.
		Assert.Equal(new[] { "0 Money  0", "1 Money  1", "2 Money  2", "10 Shop  10", "11 Shop  11", "12 Shop  12" },
			new[] { "Scroll View Money", "Scroll View Shop" }.SelectMany(v => GameObject.Find(v).GetComponentsInChildren<UILabel>()).Select(l => l.transform.parent.name + " " + l.text));
		Click("11");
		Click("2");
		// IndexLabel shows the last button clicked, and gold goes from 0 to 0 + 11 + 2 = 13
		// because the prefs were cleared.
		Assert.Equal(("2", "13", 13), (Text("IndexLabel"), Text("Gold"), InfoVo.Instance.gold));
	}

	[Fact]
	public void MissionScreenShowsMoneyAndOpensScreens()
	{
		InfoVo.Instance.money = 70;
		InfoVo.Instance.gold = 5;
		Load("2_MissionScene");
		Assert.Equal(("70", "5"), (Text("Money"), Text("Gold")));
		// 7_GameScene has no builder, so loading it only empties the scene; OpensFrom reloads the
		// mission screen before each button.
		OpensFrom("2_MissionScene", ("PlayBtn", "7_GameScene"), ("BackBtn", "6_EquitScene"), ("AddBtn", "16_ShopScene"));
	}

	[Fact]
	public void LevelSelectJumpsToTheSavedLevelAndShowsItsAnimal()
	{
		InfoVo.Instance.Level = 3;
		InfoVo.Instance.SetBestScore(3, 900);
		InfoVo.Instance.SetDistance(3, 210);
		Load("2_MissionScene");
		Run(2);
		// Level 3 is at 181 + 890·3 = 2851, so the panel is centered on it at -2851.
		Assert.Equal((-2851f, "3", "210", "900"), (Pos("Scroll View").x, Text("TitleLabel"), Text("BestDistance"), Text("BestScore")));
		Assert.True(Get<UIButton>("PlayBtn").enabled && Get<BoxCollider>("PlayBtn").enabled);
		Assert.Equal(1f, Get<UISprite>("PlayBtn").color.a);
		var animal = GameObject.Find("Animal").GetComponentsInChildren<Enemy>().Single();
		Assert.Equal(("Animal3(Clone)", new Vector3(1.5f, 1.5f, 1.5f)), (animal.name, animal.transform.localScale));
		Assert.True(animal.GetComponent<Animation>().IsPlaying("Idle"));
		// The preview animal must have all of its gameplay components switched off.
		Assert.False(animal.enabled || animal.GetComponent<Blood>().enabled || animal.GetComponent<DamageManager>().enabled || animal.GetComponent<CharacterController>().enabled);
	}

	[Fact]
	public void LaterLevelsAreLockedAndLevel8ShowsNoAnimal()
	{
		InfoVo.Instance.Level = 4;
		Load("2_MissionScene");
		Run(2);
		Scroll(6);
		// Level 6 is beyond the saved level 4; its x is 181 + 890·6 = 5521.
		Assert.Equal((-5521f, "6"), (Pos("Scroll View").x, Text("TitleLabel")));
		Assert.False(Get<UIButton>("PlayBtn").enabled || Get<BoxCollider>("PlayBtn").enabled);
		Assert.Equal(0.5019608f, Get<UISprite>("PlayBtn").color.a);
		var animal = GameObject.Find("Animal").GetComponentsInChildren<Enemy>().Single();
		Assert.Equal(("Animal6(Clone)", new Vector3(0, -0.58f, 0)), (animal.name, animal.transform.localPosition));
		Scroll(8);
		Assert.Equal("8", Text("TitleLabel"));
		// Animals holds eight entries, and centering on level 8 leaves no Enemy under "Animal".
		Assert.Empty(GameObject.Find("Animal").GetComponentsInChildren<Enemy>());
	}

	[Fact]
	public void LoadingPicksTheTrackForTheScene()
	{
		// The scene is loaded directly so that LevelName is set beforehand; one frame is enough
		// for Loading to move on.
		Loading.LevelName = "7_GameScene";
		Application.LoadLevel("1_LoadScene");
		Run(0.1f);
		Assert.Equal(("7_GameScene", 1), (Application.loadedLevelName, Music.Instance.index));
		Loading.LevelName = "2_MissionScene";
		Application.LoadLevel("1_LoadScene");
		Run(0.1f);
		Assert.Equal(("2_MissionScene", 0), (Application.loadedLevelName, Music.Instance.index));
	}

	[Fact]
	public void MusicFadesInToTheSavedVolume()
	{
		var source = Music.Instance.audioSource;
		float volume = source.volume;
		Run(0.1f);
		Assert.Equal(("StartBg", volume + 0.1f), (source.clip.name, source.volume));
		Run(1);
		Assert.Equal(0.5f, source.volume, 3);
		// A volume this low still has to leave the track playing; the assertion message below
		// gives the reason.
		Get<UISlider>("MusicSlider").value = 0.05f;
		Music.Instance.index = 1;
		Run(2);
		Assert.Equal(("ForestBg", 0.05f), (source.clip.name, source.volume));
		Assert.True(source.time > 1, "a volume of 0.1 or lower restarts the track every tick");
	}

	[Fact]
	public void MusicFadesOutThenPlaysTheOtherTrack()
	{
		Run(1);
		var source = Music.Instance.audioSource;
		Music.Instance.index = 1;
		Run(0.1f);
		// Fading out takes 0.1 off per 0.1 s frame, from 0.5 to 0.4, before the clip changes.
		Assert.Equal(("StartBg", 0.4f), (source.clip.name, (float)Math.Round(source.volume, 3)));
		Run(0.7f);
		Assert.Equal("ForestBg", source.clip.name);
		Run(1);
		Assert.Equal(0.5f, source.volume, 3);
	}

	[Fact]
	public void VolumeSliderShowsTheSavedVolumeAndSavesItAfterHalfASecond()
	{
		InfoVo.Instance.MusicPower = 0.7f;
		Load("0_OpenScene");
		var slider = Get<UISlider>("MusicSlider");
		Assert.Equal(0.7f, slider.value);
		slider.value = 0.9f;
		// The first change is not saved yet, and the second change, 0.4 s later, is saved and
		// applied to the playing source.
		Assert.Equal(0.7f, InfoVo.Instance.MusicPower);
		Run(0.4f);
		slider.value = 0.3f;
		Assert.Equal((0.3f, 0.3f), (InfoVo.Instance.MusicPower, Music.Instance.audioSource.volume));
	}

	[Fact]
	public void TitleScreenLoadedAgainMakesNoSecondMusic()
	{
		var music = MusicIndex.go;
		var oneTime = MusicIndex.oneTime;
		Load("0_OpenScene");
		// Find returns the earliest-created active match, so the kept objects still answer to
		// these names.
		Assert.Same(music, GameObject.Find("Music"));
		Assert.Same(oneTime, GameObject.Find("OneTime"));
		Assert.Equal((music, oneTime), (MusicIndex.go, MusicIndex.oneTime));
		Assert.Same(music.GetComponent<Music>(), Music.Instance);
	}

	[Fact]
	public void PlayerDataIsKeptInPlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
		Assert.Equal(0.5f, InfoVo.Instance.MusicPower);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicPower"));
		InfoVo.Instance.MusicPower = 0.0005f;
		// With no prefs, MusicPower reads and saves 0.5, and 0.0005 is refused, leaving 0.5.
		Assert.Equal(0.5f, InfoVo.Instance.MusicPower);
		InfoVo.Instance.MusicPower = 0.8f;
		InfoVo.Instance.money = 12;
		InfoVo.Instance.gold = 34;
		InfoVo.Instance.Level = 5;
		InfoVo.Instance.SetBestScore(5, 700);
		InfoVo.Instance.SetDistance(5, 90);
		// The per-level keys are "Lvl" and "Distance" plus the level number; level 4 was never set
		// and reads 0.
		Assert.Equal((0.8f, 12, 34, 5, 700, 90, 0, 0), (InfoVo.Instance.MusicPower, PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("Lvl5"), PlayerPrefs.GetInt("Distance5"), InfoVo.Instance.BestScore(4), InfoVo.Instance.BestDistance(4)));
	}
}
