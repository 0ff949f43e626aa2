/*
 * Level-select scroller. Start sets Delay as the grid's centering callback. After 0.5 s, JumpToLvl
 * springs the panel to the saved level. After another 0.5 s, SetPostionAgain calls that callback
 * by hand, and LvlStop runs 0.5 s after that. LvlStop chooses select_level, shows its best score
 * and distance, locks or unlocks play, and replaces the preview model.
 */
using UnityEngine;

public class JudgeLevel : MonoBehaviour {

	private UILabel title;
	public UIButton play_btn;
	public UISprite sprite;
	public BoxCollider box;
	public UIPanel panel;
	public UIScrollBar bar;
	
	/// <summary>
	/// Panel x positions indexed by InfoVo.Instance.Level, so Level must be 0 to 9. Example: Level
	/// 0 springs to -181.
	/// </summary>
	int[] lvlPosition = new int[]{-181,-1071,-1961,-2851,-3741,-4631,-5521,-6411,-7301,-7301};
	public GameObject Animal;
	public GameObject[] Animals;
	
	/// <summary>
	/// The first LvlStop uses the saved level instead of reading the centered child's name.
	/// </summary>
	bool isFirstJump = true;
	public static int select_level;
	
	public UILabel bestScore;
	public UILabel bestDis;
	
	GameObject myAnimal ;
	
	public static bool isFinish  = false;
	void Awake(){
	}
	// Use this for initialization
	void Start () {

		title = GameObject.Find("TitleLabel").GetComponent<UILabel>();
		title.text = "0";
		transform.FindChild("UIGrid").GetComponent<UICenterOnChild>().onFinished = Delay;
		Invoke("JumpToLvl",0.5f);
	}			

	void JumpToLvl(){	
		SpringPanel.Begin(this.gameObject,new Vector3(lvlPosition[InfoVo.Instance.Level],transform.localPosition.y,transform.localPosition.z),15);
		Invoke("SetPostionAgain",0.5f);
	}
	
	void SetPostionAgain(){
		transform.FindChild("UIGrid").GetComponent<UICenterOnChild>().onFinished();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Delay(){
		Invoke("LvlStop",0.5f);
	}
	
	public void LvlStop(){
		if(isFirstJump){
			select_level = InfoVo.Instance.Level;
			isFirstJump = false;
		}else{
			// Child names must be a word, a space and a number. Example: "Level 3" gives 3.
			select_level = System.Convert.ToInt32(transform.FindChild("UIGrid").GetComponent<UICenterOnChild>().centeredObject.name.Split (' ')[1]);
		}
		
		title.text = select_level.ToString();
		
		bestDis.text = InfoVo.Instance.BestDistance(select_level).ToString();
		
		bestScore.text = InfoVo.Instance.BestScore(select_level).ToString();
		
		//界面是否上锁
		if(InfoVo.Instance.Level>= select_level )
		{
			play_btn.enabled = true;
			box.enabled = true;
			sprite.color = new Color(1,1,1,1f);
		}else{
			sprite.color = new Color(1,1,1,0.5019608f);
			play_btn.enabled = false;
			box.enabled = false;
		}
		
		Debug.Log (InfoVo.Instance.Level +"   "+ select_level);
		// Destroys the previous preview so that only one model is shown.
		if (myAnimal != null) {
			Destroy(myAnimal);
		}
	
		// Levels 0 to 7 index Animals, so the array needs at least eight entries. Gameplay
		// components are turned off so the model only plays its idle pose.
		if(select_level <=7)
		{
			myAnimal = (GameObject)Instantiate(Animals[select_level]);
			myAnimal.GetComponent <Animation>().PlayQueued(myAnimal.GetComponent<Enemy>().IdlePose);
			myAnimal.GetComponent<Blood>().enabled =  false;
			myAnimal.GetComponent<CharacterController>().enabled = false;
			myAnimal.GetComponent<DamageManager>().enabled =false;
			myAnimal.GetComponent<Enemy>().enabled = false;
			myAnimal.transform.parent = Animal.transform;
			myAnimal.transform.localPosition = Vector3.zero;
			myAnimal.transform.localEulerAngles = Vector3.zero;
			// Sets the scale and vertical offset for each level inside the Animal parent.
			switch(select_level) {
			case 0:
				myAnimal.transform.localScale = new Vector3 (1.5f,1.5f,1.5f);
				break;
			case 1:
				myAnimal.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
				break;
			case 2:
				myAnimal.transform.localPosition = new Vector3(0,-1.3f,0);
				break;
			case 3:
				myAnimal.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
				break;
			case 4:
				myAnimal.transform.localScale = new Vector3(2,2,2);
				break;
			case 5:
				myAnimal.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
				break;
			case 6:
				myAnimal.transform.localScale = new Vector3(2,2,2);
				myAnimal.transform.localPosition = new Vector3(0,-0.58f,0);
				break;
			case 7:
				myAnimal.transform.localScale = new Vector3(2,2,2);
				myAnimal.transform.localPosition = new Vector3(0,-0.97f,0);
				break;
			case 8:
				break;
			}			
		}
	}
}
