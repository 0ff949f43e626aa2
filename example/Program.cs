/*
 * Plays the game's screens in the order a player would and prints one line for each state it
 * observes, tagged with the current scene. It first fills InfoVo with money, a level and that
 * level's best score and distance. It then moves from the title to the upgrade screen, shop,
 * mission list and game scene through the Scenes helpers. Click, Drag and Scroll play input, Run
 * advances 0.1 s frames, and Go clicks a button and reports both the scene it passed through and
 * where it ended up.
 */
using System;
using System.Linq;
using UnityEngine;
using static Scenes;

/// <summary>
/// The game's start: loads the title screen and plays every job as a player would, printing what
/// each screen shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		// Register must come first, because Application.LoadLevel only builds scenes whose names
		// are in Engine.scenes; any other name just clears the objects.
		Register();
		// Saved by the game scene (7_GameScene), which is not in this code.
		InfoVo.Instance.money = 1200;
		InfoVo.Instance.Level = 2;
		InfoVo.Instance.SetBestScore(2, 1500);
		InfoVo.Instance.SetDistance(2, 320);

		Load("0_OpenScene");
		Say($"money {Text("Money")}, gold {Text("Gold")}, volume slider {Get<UISlider>("MusicSlider").value}, {MusicState()}");
		// The two MusicState lines bracket half a second of the fade-in, which the tests show
		// rising by 0.1 each 0.1 s frame toward the saved volume.
		Run(0.5f);
		Say(MusicState());

		var camera = Get<Camera>("Main Camera").transform;
		// Two decimals are needed because the idle orbit moves only 0.3 degrees a second.
		Say($"camera yaw {camera.eulerAngles.y:0.00}");
		Run(1);
		Say($"after 1 s: camera yaw {camera.eulerAngles.y:0.00}");
		// A drag of 5 changes the next second's turn to 0.4017 degrees, per the camera test, and
		// Drag(-5) reverses its direction.
		Drag(5);
		Run(1);
		Say($"dragged right, after 1 s: camera yaw {camera.eulerAngles.y:0.00}");
		Drag(-5);
		Run(1);
		Say($"dragged left, after 1 s: camera yaw {camera.eulerAngles.y:0.00}");

		Click("Option");
		Run(0.3f);
		Say("Option: " + SettingsState());
		Click("Back");
		Run(0.3f);
		Say("Back: " + SettingsState());

		Click("Ranking");
		Click("Achievement");
		Click("LogOut");
		// Engine.Frame clears keysUp at the end of every frame, so the Escape release is only
		// visible during the single frame that Run(0.1f) plays.
		Engine.keysUp.Add(KeyCode.Escape);
		Run(0.1f);

		Get<UISlider>("MusicSlider").value = 0.8f;
		Say($"volume slider to 0.8: saved {InfoVo.Instance.MusicPower}, {MusicState()}");

		var music = MusicIndex.go;
		Go("Play");
		Say(Stats());
		Say($"gun model yaw {Get<Transform>("GunModel").localEulerAngles.y:0.#}");
		Run(1);
		Say($"1 s later: gun model yaw {Get<Transform>("GunModel").localEulerAngles.y:0.#}");
		Click("BtnBody");
		// The half second lets UpdateBtn slide from x 749 to 531, which is what the upgrade test
		// expects.
		Run(0.5f);
		Say($"BtnBody: {Stats()}, {Text("Level")}, UpdateBtn at {Pos("UpdateBtn")}");
		Click("UpdateBtn");
		Say($"UpdateBtn with {Text("Gold")} gold: {Stats()}");

		Go("AddBtn");
		Say(string.Join(", ", GameObject.Find("Scroll View Money").GetComponentsInChildren<UILabel>().Concat(GameObject.Find("Scroll View Shop").GetComponentsInChildren<UILabel>()).Select(l => $"{l.transform.parent.name}: {l.text}")));
		// In the shop test, clicking 11 and then 2 raises gold from 0 to 13, so nine clicks on 12
		// add 108.
		for (int i = 0; i < 9; i++) Click("12");
		Say($"button 12 clicked 9 times: IndexLabel {Text("IndexLabel")}, gold {Text("Gold")}");

		// The shop has no way back in this code, so the host loads the title screen.
		Load("0_OpenScene");
		Say($"title again: the first Music object kept {MusicIndex.go == music && GameObject.Find("Music") == music}, gold {Text("Gold")}");
		Go("Play");
		Click("BtnHit");
		Click("UpdateBtn");
		Say($"BtnHit, UpdateBtn: gold {Text("Gold")}, {Stats()}, {Text("Level")}, saved GunHit {PlayerPrefs.GetFloat("GunHit")} NumHit {PlayerPrefs.GetFloat("NumHit")}");
		Go("Back");
		Go("Play");
		Go("BtnPlay");
		Say($"money {Text("Money")}, gold {Text("Gold")}");
		// The two seconds let the level list spring over to the saved level 2 before LevelState
		// reads it.
		Run(2);
		Say(LevelState());
		Scroll(5);
		Say("scrolled to Level 5: " + LevelState());
		Scroll(8);
		Say("scrolled to Level 8: " + LevelState());
		Go("BackBtn");
		Go("BtnPlay");
		Go("AddBtn");

		Load("0_OpenScene");
		Go("Play");
		Go("BtnPlay");
		// For 7_GameScene the loading screen sets the music index to 1, so the two MusicState
		// lines show the old track fading out and then the other track.
		Go("PlayBtn");
		Run(0.5f);
		Say(MusicState());
		Run(1);
		Say(MusicState());

		// The game scene has no way back in this code, so the host loads the title screen.
		Load("0_OpenScene");
		Go("AddBtn");
		Run(1.5f);
		Say(MusicState());
	}

	static void Say(string line) => Console.WriteLine($"[{Application.loadedLevelName}] {line}");

	static void Go(string button)
	{
		Click(button);
		// via is read straight after the click and before any frame runs, so it names the scene
		// the click loaded, which in the tests is 1_LoadScene.
		string via = Application.loadedLevelName;
		Run(0.2f);
		Say($"{button} -> {via} -> {Application.loadedLevelName}");
	}

	static string SettingsState() => $"buttons at {Pos("Buttons")}, Back shown {GameObject.Find("Back") != null}, Setting at {Pos("Setting")}";

	static string MusicState()
	{
		var source = Music.Instance.audioSource;
		// clip is null when Resources.Load finds no matching wav beside the build, so the name
		// prints empty.
		return $"music {source.clip?.name} at volume {source.volume:0.##}";
	}

	/// <summary>
	/// Each stat row prints its value label and current/next slider values, and adds the preview
	/// only while that row's Add label is active.
	/// </summary>
	static string Stats() => string.Join(", ", new[] { "GunBody", "GunHit", "GunAttack", "GunDamn" }.Select(stat =>
	{
		var add = Get<UILabel>($"Gun/{stat}/Add");
		return $"{stat} {Text($"Gun/{stat}/Value")} {Get<UISlider>($"Gun/{stat}/cur_slider").value:0.##}/{Get<UISlider>($"Gun/{stat}/nex_slider").value:0.##}{(add.gameObject.activeSelf ? " " + add.text : "")}";
	}));

	static string LevelState()
	{
		var play = Get<UIButton>("PlayBtn");
		var animal = GameObject.Find("Animal").GetComponentsInChildren<Enemy>().FirstOrDefault();
		// The animal is the first Enemy under "Animal", and level 8 has none; "gameplay on" is
		// true if any of the four components is still enabled.
		string shown = animal == null ? "no animal" : $"{animal.name} idling {animal.GetComponent<Animation>().IsPlaying(animal.IdlePose)}, gameplay on {animal.enabled || animal.GetComponent<Blood>().enabled || animal.GetComponent<DamageManager>().enabled || animal.GetComponent<CharacterController>().enabled}, scale {animal.transform.localScale}, at {animal.transform.localPosition}";
		// Play reads "open" only when both the UIButton and the BoxCollider on PlayBtn are
		// enabled.
		return $"panel at {Pos("Scroll View")}, level {Text("TitleLabel")}: best distance {Text("BestDistance")}, best score {Text("BestScore")}, play {(play.enabled && Get<BoxCollider>("PlayBtn").enabled ? "open" : "locked")}, alpha {Get<UISprite>("PlayBtn").color.a:0.##}, {shown}";
	}
}
