/*
 * Background music that survives scene loads. Each tick of the callback registered with
 * TimeManager runs StartMusic. When index changes, StartMusic fades out the current track,
 * switches clips and fades the new one in toward now_volume.
 */
using UnityEngine;
using AssemblyCSharp;

public class Music : MonoBehaviour {

	public AudioSource audioSource;
	public AudioClip[] clip = new AudioClip[2];
	
	public UISlider slide;
	public static Music Instance;
	
	public UIButton btn;
	
	public GameObject go;
	public GameObject setAll;
	
	public UISlider gg;
	
	public static float now_volume;
	
	public int index;
	private int last_index;
	
	private bool first = true;
	
	/// <summary>
	/// Reads the stored volume once, before the class is first used.
	/// </summary>
	static Music(){
		now_volume = InfoVo.Instance.MusicPower;
	}
	void Awake(){
	}	
	void Start () {
		audioSource =  gameObject.AddComponent<AudioSource>();
		// Starts silent so that the first ticks fade the music in.
		audioSource.volume=0;
		
		clip[0] = Resources.Load ("StartBg") as AudioClip;
		clip[1] = Resources.Load ("ForestBg") as AudioClip;
		
		slide = GameObject.Find ("MusicSlider").GetComponent<UISlider> ();
		DontDestroyOnLoad(this.gameObject);
		
		audioSource.Play ();
		
		TimeManager.add (UpdateTime);
		
		Instance = this;
	}
	
	void click(){
		PlayerPrefs.DeleteAll();
		
		if(index==0)
			index =1;
		else 
			index =0;
	}
	
	/// <summary>
	/// Sets the volume at once and also moves the fade target.
	/// </summary>
	public void OnChange(float value){
		audioSource.volume = value;
		now_volume =value;
	}
	
	void Update () {
		TimeManager.update ();
	}

	void UpdateTime(){
		StartMusic(now_volume,index);
	}
	
	void StartMusic(float volume,int music_index){
		// On the same track, the source's volume rises by 0.1 per tick up to volume. first starts the
		// clip once, on the first tick of the track.
		if(music_index == last_index)
		{
			if(first){
				audioSource.loop =true;
				audioSource.clip = clip[music_index];
				audioSource.Play ();
				first = false;
			}
				
			if(volume -audioSource.volume>0.1f)
			{
				audioSource.volume += 0.1f;
			}
			else 
				audioSource.volume= volume;
		}else{
			// Fade-out example: 0.5 falls to 0.4, 0.3, 0.2 and then about 0.1. The next tick sets
			// 0 and switches last_index, so the following tick starts the new clip.
			if(audioSource.volume > 0.1)
				audioSource.volume -= 0.1f;
			else{
				audioSource.volume = 0;
				last_index = music_index; 
				first = true;
			}
		}
	}
}
