/*
 * Builds each scene the scripts load as a tree of named GameObjects, with components and with the
 * scripts' public fields wired to the labels, buttons and sliders it creates. Register maps scene
 * names to these builders in Engine.scenes, and Application.LoadLevel calls the builder after
 * clearing the old scene. The remaining members let Program and the tests act on a scene and read
 * it by name: run frames, click, drag, scroll and look up components. Every lookup starts with
 * GameObject.Find, which sees only active objects.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part that Unity's scenes would play: builds each scene the scripts load with the
/// objects, children, components and public fields that they look up, runs frames and plays clicks.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each frame is 0.1 s of game time, and Run rounds to whole frames, so Run(0.25f) plays 2
	/// frames.
	/// </summary>
	public const float Frame = 0.1f;

	public static void Register()
	{
		Engine.scenes["0_OpenScene"] = OpenScene;
		// The loading scene holds only a Loading component; the tests show it opening
		// Loading.LevelName one frame later.
		Engine.scenes["1_LoadScene"] = () => Add<Loading>("Loading");
		Engine.scenes["6_EquitScene"] = EquitScene;
		Engine.scenes["2_MissionScene"] = MissionScene;
		Engine.scenes["16_ShopScene"] = ShopScene;
	}

	static void OpenScene()
	{
		var group = Make("Buttons");
		// The tests expect Option to slide this group to y -361 and Back to return it to -264.
		group.transform.localPosition = new Vector3(-640, -264, 0);
		foreach (var name in new[] { "Play", "Ranking", "AddBtn", "Achievement", "Option" }) Add<UIButton>(name, group);
		Add<UIButton>("Back");
		Add<UISlider>("MusicSlider", Make("Setting"));
		var camera = Add<Camera>("Main Camera");
		camera.transform.localPosition = new Vector3(0, 2, -10);
		// The camera starts at yaw 27; the tests show it turning back once it passes 32.
		camera.transform.localEulerAngles = new Vector3(0, 27, 0);
		// AddComponent runs Awake at once, so these fields are still null during Awake and are
		// only set by the time Start runs on the next frame.
		var title = Add<OpenSceneBtn>("OpenScene");
		title.camera = camera;
		title.round = Make("Round");
		title.money = Add<UILabel>("Money");
		title.gold = Add<UILabel>("Gold");
		title.touch = Add<UISprite>("Touch");
		title.logOut = Add<UIButton>("LogOut");
		Add<MusicIndex>("MusicIndex");
	}

	static void EquitScene()
	{
		var screen = Add<EquitScene>("EquitScene");
		screen.money = Add<UILabel>("Money");
		screen.gold = Add<UILabel>("Gold");
		foreach (var name in new[] { "BtnPlay", "BtnBody", "BtnHit", "BtnAttack", "BtnDamn", "AddBtn", "Back" }) Add<UIButton>(name);
		// The tests expect the button at x 531 half a second after a stat is selected.
		Add<UIButton>("UpdateBtn").transform.localPosition = new Vector3(749, -170, 0);
		Add<UILabel>("Level");
		var gun = Make("Gun");
		// The row and child names make up the "Gun/GunBody/cur_slider" style paths that
		// Program.Stats and the tests pass to Get.
		foreach (var stat in new[] { "GunBody", "GunHit", "GunAttack", "GunDamn" })
		{
			var row = Make(stat, gun);
			Add<UISlider>("cur_slider", row);
			Add<UISlider>("nex_slider", row);
			Add<UILabel>("Add", row);
			Add<UILabel>("Value", row);
		}
		Add<GunRotation>("GunModel");
	}

	static void MissionScene()
	{
		var buttons = Add<MissionSceneBtn>("MissionScene");
		buttons.money = Add<UILabel>("Money");
		buttons.gold = Add<UILabel>("Gold");
		var play = Add<UIButton>("PlayBtn");
		Add<UIButton>("BackBtn");
		Add<UIButton>("AddBtn");
		Add<UILabel>("TitleLabel");
		var view = Add<UIPanel>("Scroll View");
		var levels = Make("UIGrid", view.gameObject);
		levels.AddComponent<UICenterOnChild>();
		// Level i sits at x 181 + 890·i, and CenterOn moves the panel to minus that: level 3 gives
		// 181 + 2670 = 2851, so the panel ends at -2851.
		for (int i = 0; i < 10; i++) Make("Level " + i, levels).transform.localPosition = new Vector3(181 + 890 * i, 0, 0);
		// JudgeLevel goes on the panel, which is UIGrid's parent and is therefore the transform
		// that UICenterOnChild.CenterOn springs.
		var judge = view.gameObject.AddComponent<JudgeLevel>();
		judge.panel = view;
		judge.play_btn = play;
		// The sprite and collider are on the PlayBtn object itself, so Get<UISprite>("PlayBtn")
		// and Get<BoxCollider>("PlayBtn") find them.
		judge.sprite = play.gameObject.AddComponent<UISprite>();
		judge.box = play.gameObject.AddComponent<BoxCollider>();
		judge.bar = Add<UIScrollBar>("Scroll Bar");
		judge.bestScore = Add<UILabel>("BestScore");
		judge.bestDis = Add<UILabel>("BestDistance");
		judge.Animal = Make("Animal");
		var prefabs = Make("Prefabs");
		// While Prefabs is inactive, Find cannot see the animals and Engine.Frame gives them no
		// Start or Update.
		prefabs.SetActive(false);
		// There are eight animals for ten levels; the tests expect level 8 to show none.
		judge.Animals = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			var animal = judge.Animals[i] = Make("Animal" + i, prefabs);
			animal.AddComponent<Animation>();
			animal.AddComponent<Enemy>().IdlePose = "Idle";
			animal.AddComponent<Blood>();
			animal.AddComponent<CharacterController>();
			animal.AddComponent<DamageManager>();
		}
	}

	static void ShopScene()
	{
		Add<UILabel>("IndexLabel");
		var money = Add<UILabel>("Money");
		var gold = Add<UILabel>("Gold");
		foreach (var scroll in new[] { "Scroll View Money", "Scroll View Shop" })
		{
			// Both grids share the same Money and Gold labels, so a purchase in either list
			// updates one pair.
			var items = Add<ItemHandler>("Grid", Add<UIPanel>(scroll).gameObject);
			items.Money = money;
			items.Gold = gold;
			// Every button starts as "Item"; the shop test expects them to end up named 0–2 and
			// 10–12.
			for (int i = 0; i < 3; i++) Add<UILabel>("NameLabel", Add<UIButton>("Item", items.gameObject).gameObject);
		}
	}

	static GameObject Make(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		// A null parent leaves the object at the root, and root objects are what LoadLevel
		// destroys.
		go.transform.parent = parent?.transform;
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

	/// <summary>Runs frames of game time.</summary>
	public static void Run(float seconds)
	{
		// The loop bound is recomputed on each pass; for example, 0.3f / 0.1f rounds to 3 frames.
		for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Frame(Frame);
	}

	/// <summary>Loads a scene the way the host does where the scripts have no way to it, and starts it.</summary>
	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		// Two frames: the first runs Start on the new scene's behaviours, and the second runs
		// their first Update and any Invoke due by then.
		Run(0.2f);
	}

	public static void Click(string name)
	{
		var go = GameObject.Find(name);
		// The object must be active and must already have an onClick handler, or this call throws.
		UIEventListener.Get(go).onClick(go);
	}

	public static void Drag(float x)
	{
		var touch = GameObject.Find("Touch");
		// Only a horizontal delta is sent, which is all the camera drag reacts to.
		UIEventListener.Get(touch).onDrag(touch, new Vector2(x, 0));
	}

	/// <summary>Plays the player's scroll of the level list to that level and waits for it to stop.</summary>
	public static void Scroll(int level)
	{
		var grid = Get<UICenterOnChild>("UIGrid");
		// Each 0.1 s frame at strength 8 leaves exp(-0.8) ≈ 0.45 of the gap, so a 5340-unit jump
		// is within 1 unit after 11 frames; the spring then snaps and runs onFinished, well inside
		// Run(2).
		grid.CenterOn(grid.transform.Find("Level " + level));
		Run(2);
	}

	/// <summary>The component at "object/child/…", the first part found by name.</summary>
	public static T Get<T>(string path)
	{
		// With a count of 2 the first segment names a root-level object for Find, and the rest is
		// walked segment by segment by Transform.Find.
		var parts = path.Split('/', 2);
		var t = GameObject.Find(parts[0]).transform;
		return (parts.Length > 1 ? t.Find(parts[1]) : t).GetComponent<T>();
	}

	public static string Text(string path) => Get<UILabel>(path).text;

	/// <summary>
	/// This is localPosition, relative to the parent, not a world position.
	/// </summary>
	public static Vector3 Pos(string name) => GameObject.Find(name).transform.localPosition;
}
