using UnityEngine;
using System.Collections;

/// <summary>
/// Lives in the loading scene. Callers set LevelName and then load "1_LoadScene".
/// </summary>
public class Loading : MonoBehaviour {

	public Music music;
	public static string LevelName;
	// Use this for initialization
	void Start () {		
		StartCoroutine(LoadScene());
		
		// Picks the music track: 1 for the game scene and 0 for every other scene. Music fades to
		// the new track.
		if(LevelName == "7_GameScene")
			Music.Instance.index = 1;
		else 
			Music.Instance.index = 0;
	}
	
	IEnumerator LoadScene() {
		AsyncOperation async = Application.LoadLevelAsync(LevelName);
		yield return async;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
