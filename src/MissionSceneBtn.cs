/*
 * Shows the player's money and gold and sends three buttons to other scenes: AddBtn to the shop,
 * PlayBtn to the game and BackBtn to the equip screen. Each one sets Loading.LevelName before
 * loading "1_LoadScene", whose Start reads that name and then loads the target scene.
 */
using UnityEngine;

public class MissionSceneBtn : MonoBehaviour {

	public UILabel money;
	public UILabel gold;

	// Use this for initialization
	void Start () {
		money.text = InfoVo.Instance.money.ToString();
		gold.text = InfoVo.Instance.gold.ToString();
		
		UIButton btn_Play = GameObject.Find ("PlayBtn").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Play.gameObject).onClick = OnClick;   
		
		UIButton btn_Back = GameObject.Find ("BackBtn").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Back.gameObject).onClick = OnClick;
	
		UIButton Btn_Add = GameObject.Find ("AddBtn").GetComponent<UIButton> ();
		UIEventListener.Get (Btn_Add.gameObject).onClick = OnClick;   
	}
	
	void OnClick(GameObject go){
		if (go.name == "AddBtn") {
			Loading.LevelName = "16_ShopScene";
			Application.LoadLevel("1_LoadScene");
		}
		if (go.name == "PlayBtn") {
			Loading.LevelName = "7_GameScene";
			Application.LoadLevel("1_LoadScene");
		}
		if (go.name == "BackBtn") {
			Loading.LevelName = "6_EquitScene";
			Application.LoadLevel("1_LoadScene");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
