/*
 * Makes sure the "Music" and "OneTime" objects exist once and persist across scenes, using static
 * fields. It sets the slider from the stored volume, and after 0.5 s subscribes OnChange, which
 * saves the volume and passes it to Music.
 */
using UnityEngine;
using System.Collections;

public class MusicIndex : MonoBehaviour {
	
	public static GameObject go;
	public static GameObject oneTime;
		
	public UISlider slide;
	Music music;
	
	void Start () {
		if(go == null){
			go = new GameObject("Music");
			go.AddComponent<Music>();
			DontDestroyOnLoad(go);
		}
		
		if(oneTime == null){
			oneTime = new GameObject("OneTime");
			oneTime.AddComponent<OnlyOne>();
			DontDestroyOnLoad(oneTime);
		}
		
		slide = GameObject.Find ("MusicSlider").GetComponent<UISlider>();
		slide.value = InfoVo.Instance.MusicPower ;
	
		StartCoroutine("Load");
		// Finds the persistent Music object, whether it was made above or in an earlier scene.
		music = GameObject.Find ("Music").GetComponent<Music>();
	}

	IEnumerator Load(){
		yield return new WaitForSeconds(0.5f);
		EventDelegate.Add(slide.onChange,OnChange);
	}
	
	void OnChange(){
		InfoVo.Instance.MusicPower = slide.value ;
		music.OnChange(slide.value);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
