/*
 * Main menu. Start wires the buttons and hides the settings panel. Drags on the touch sprite
 * change the speed at which Update orbits the camera around round. Update also bounces the camera
 * between 22 and 32 degrees of yaw and slows it back toward max_speed. Option and Back slide the
 * button group and show or hide settings.
 */
using UnityEngine;

public class OpenSceneBtn : MonoBehaviour {
	
	private GameObject goAll;
	private UIButton exit_btn;
	private GameObject setAll;
	
	public UILabel money;
	public UILabel gold;
	
	public UISprite touch;
	public UIButton logOut;
	
	public Camera camera;
	public GameObject round;
	
	/// <summary>
	/// delta is the horizontal drag, clamped to ±max_speed.
	/// </summary>
	private float delta;
	/// <summary>
	/// Orbit rate in degrees per second. Its sign sets the direction, and its magnitude settles
	/// back to max_speed.
	/// </summary>
	private float speed = 0.3f;
	
	private float max_speed = 0.3f;
	
	public GameObject prefab;

	// Use this for initialization
	void Start () {
		UIEventListener.Get (logOut.gameObject).onClick = OnClick;
		
		money.text = InfoVo.Instance.money.ToString();
		gold.text = InfoVo.Instance.gold.ToString();
		
		UIButton btn_Play = GameObject.Find ("Play").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Play.gameObject).onClick = OnClick;
		
		UIButton btn_Ranking = GameObject.Find ("Ranking").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Ranking.gameObject).onClick = OnClick;
	
		UIButton Btn_Add = GameObject.Find ("AddBtn").GetComponent<UIButton> ();
		UIEventListener.Get (Btn_Add.gameObject).onClick = OnClick;
		
		UIButton btn_Achievement = GameObject.Find ("Achievement").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Achievement.gameObject).onClick = OnClick;
	
		UIButton btn_Option = GameObject.Find("Option").GetComponent<UIButton>();
		UIEventListener.Get(btn_Option.gameObject).onClick = OnClick;
		goAll = btn_Option.gameObject.transform.parent.gameObject;

		exit_btn = GameObject.Find("Back").GetComponent<UIButton>();
		UIEventListener.Get(exit_btn.gameObject).onClick = OnClick;
		exit_btn.gameObject.SetActive(false);
		
		UIEventListener.Get (touch.gameObject).onDrag = OnDrag;
		
		setAll = GameObject.Find ("Setting");
		
		ShowSetting(false);
	}
			
	/// <summary>
	/// Drags wider than 0.2 in x add the clamped delta to the speed in the drag's direction.
	/// Example: speed 0.3 and vec.x 5 give delta 0.3, so speed becomes 0.6.
	/// </summary>
	void OnDrag(GameObject go,Vector2 vec){
		delta = vec.x;
		
		if(vec.x > max_speed)
			delta = max_speed;
		if(vec.x < -max_speed)
			delta = -max_speed;
		
		if(vec.x>0.2f)
		{
			speed = Mathf.Abs(speed)+ Mathf.Abs(delta);
		}	
		else if(vec.x<-0.2f)
			speed = - Mathf.Abs(speed) - Mathf.Abs(delta);		
	}
	
	
	void Update () {
		// The camera orbit bounces between 22 and 32 degrees of yaw by turning speed back into range.
		if(camera.transform.eulerAngles.y>32)
			speed = -Mathf.Abs(speed);
		if(camera.transform.eulerAngles.y<22)
			speed = Mathf.Abs(speed);
		camera.transform.RotateAround(round.transform.localPosition,Vector3.up,speed * Time.deltaTime);
		
		
		// Above max_speed, the speed decays by 10% per frame, for example 0.6, then 0.54. At or
		// below max_speed, the magnitude snaps to max_speed and keeps its sign, and 0 becomes
		// -max_speed.
		if(Mathf.Abs(speed) - max_speed>0)
			speed *=0.9f;
		else if(speed > 0)
			speed = max_speed;
		else speed = - max_speed;
		
		
		// Escape opens the ad SDK's more-apps screen.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
		}
	}
	
	/// <summary>
	/// Hides the panel by moving it off screen instead of deactivating it.
	/// </summary>
	public void ShowSetting(bool b){
		if(b)
			setAll.transform.localPosition = new Vector3(0,10,0);
		else 
			setAll.transform.localPosition = new Vector3(-1000,1000,0);
	}
	
	void OnClick(GameObject go){
		if (go.name == "Play") {
			Loading.LevelName = "6_EquitScene";
			Application.LoadLevel("1_LoadScene");
		}
		
		if(go.name == "Ranking"){
			Social.ShowLeaderboardUI();
		}
		
		if(go.name == "Achievement"){
			Social.ShowAchievementsUI();
		}
		
		if (go.name == "AddBtn") {
			Loading.LevelName = "16_ShopScene";
			Application.LoadLevel("1_LoadScene");
		}
		
		// The handler matches by name, so the logOut button's object must be named "LogOut".
		if(go.name == "LogOut"){ 
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		}
	
		// Option and Back tween the button group between y -361 and y -264, and show or hide the
		// Back button and the settings panel.
		if(go.name == "Option"){
			TweenPosition.Begin(goAll, 0.3f, new Vector3(-640, -361, 0));
			exit_btn.gameObject.SetActive(true);
			ShowSetting(true);

		}
	
		if(go.name == "Back"){
			TweenPosition.Begin(goAll, 0.3f, new Vector3(-640, -264, 0));
			exit_btn.gameObject.SetActive(false);
			ShowSetting(false);
		}
	}
}
