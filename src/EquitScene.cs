/*
 * Start stores default stat values and level counters in PlayerPrefs when they are missing, builds
 * one Item per stat from the widgets under "Gun", and routes every button to OnClick. Picking a
 * stat calls BtnClick, which previews the increment on that Item and resets the others. The update
 * button then takes 100 gold and calls Item.Update, which writes the new stat value and level back
 * to PlayerPrefs. Items reach the level label through the static instance, so Start must run
 * before any Item method. The navigation buttons set Loading.LevelName and then load the loading
 * scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Weapon upgrade screen. Each of the four stats is an Item keyed by its PlayerPrefs name in items,
/// and only the last stat button clicked receives the upgrade.
/// </summary>
public class EquitScene : MonoBehaviour {

	/// <summary>
	/// Holds the widgets of one stat. num_start is the current value and num_end the slider's full
	/// scale, so each slider shows num_start/num_end.
	/// </summary>
	public class Item {
		public UILabel value;
		public UILabel add;
		public UISlider cur;
		public UISlider nex;
		/// <summary>
		/// Increment shown by Add and applied by Update.
		/// </summary>
		public float want_up;
		/// <summary>
		/// PlayerPrefs key of this stat's level counter, set in Add. Update writes the level under
		/// this key, so Add must run before Update.
		/// </summary>
		public string num_choose;
		
		/// <summary>
		/// Start replaces these defaults with the stored value and 100.
		/// </summary>
		public float num_end = 10;
		public float num_start = 1;
		public float level = 1;
	
		public Item(UILabel _value, UILabel _add, UISlider _cur, UISlider _nex){
			value = _value;
			add = _add;
			cur = _cur;
			nex = _nex;
		}
		
		/// <summary>
		/// Shows a preview without saving anything. Example: num_start 40, up 6, num_end 100 gives
		/// cur 0.4, nex 0.46 and the label "+6".
		/// </summary>
		public void Add(float up,string name,string num){
			want_up = up;
			value.text = num_start.ToString();
			add.text = "+" + up.ToString();
			cur.value = num_start/num_end;
			nex.value = (num_start+up)/num_end;
			
			add.gameObject.SetActive (true);
			
			num_choose = num;
			// Loads the level from storage so that Update counts up from the saved level.
			level = PlayerPrefs.GetFloat(num);
			instance.lvl_lbl.gameObject.SetActive (true);
			instance.lvl_lbl.text = string.Format ("Level {0}",PlayerPrefs.GetFloat(num));
		}
		
		/// <summary>
		/// Commits the previewed increment. Example: 40 + 6 = 46 is stored under _name, cur becomes
		/// 0.46, and nex previews the next step at 0.52.
		/// </summary>
		public void Update(string _name){
			num_start += want_up;
			PlayerPrefs.SetFloat(_name,num_start);
			value.text = num_start.ToString();
			add.text = "+" + want_up.ToString();
			cur.value = num_start/num_end;
			nex.value = (num_start+want_up)/num_end;
			
			add.gameObject.SetActive (true);
			
			level ++;
			PlayerPrefs.SetFloat(num_choose,level);
			
			instance.lvl_lbl.gameObject.SetActive (true);
			instance.lvl_lbl.text = string.Format ("Level {0}",level);
		}
		
		/// <summary>
		/// Removes the preview: both sliders show the current value and the "+" label is hidden.
		/// </summary>
		public void Reset(){
			value.text = num_start.ToString();
			cur.value = num_start/num_end;
			nex.value = num_start/num_end;
			add.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Maps each stat key, such as "GunBody", to its Item. It is filled in Start.
	/// </summary>
	Hashtable items = new Hashtable();
	UIButton btn_Update;
	public UILabel lvl_lbl;
	
	public static EquitScene instance;
	public UILabel gold;
	public UILabel money;
	
	/// <summary>
	/// The stat last picked through BtnClick. The update button applies its upgrade to this stat.
	/// </summary>
	public string name_choose;
	// Use this for initialization
	void Start () {
		gold.text= InfoVo.Instance.gold.ToString();
		money.text = InfoVo.Instance.money.ToString();
		
		instance = this;
		
		UIButton btn_Play = GameObject.Find ("BtnPlay").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Play.gameObject).onClick = OnClick;   
		UIButton btn_Body = GameObject.Find ("BtnBody").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Body.gameObject).onClick = OnClick;  
		UIButton btn_Hit = GameObject.Find ("BtnHit").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Hit.gameObject).onClick = OnClick;  
		UIButton btn_Attack = GameObject.Find ("BtnAttack").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Attack.gameObject).onClick = OnClick;  
		UIButton btn_Damn = GameObject.Find ("BtnDamn").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Damn.gameObject).onClick = OnClick;  
		
		
		UIButton Btn_Add = GameObject.Find ("AddBtn").GetComponent<UIButton> ();
		UIEventListener.Get (Btn_Add.gameObject).onClick = OnClick;          
		btn_Update = GameObject.Find ("UpdateBtn").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Update.gameObject).onClick = OnClick; 
		UIButton btn_Back = GameObject.Find ("Back").GetComponent<UIButton> ();
		UIEventListener.Get (btn_Back.gameObject).onClick = OnClick;  
		
		// The level label stays hidden until a stat is picked.
		lvl_lbl = GameObject.Find ("Level").GetComponent<UILabel>();
		lvl_lbl.gameObject.SetActive (false);
		
		string[] names = new string[4]{"GunBody","GunHit","GunAttack","GunDamn"};
		
		// GetFloat returns 0 for a missing key, so 0 counts as unset and gets the default. A
		// stored 0 is also replaced.
		if(PlayerPrefs.GetFloat("GunBody") == 0)
			PlayerPrefs.SetFloat("GunBody",40);
		if(PlayerPrefs.GetFloat("GunHit") == 0)
			PlayerPrefs.SetFloat("GunHit",50);
		if(PlayerPrefs.GetFloat("GunAttack") == 0)
			PlayerPrefs.SetFloat("GunAttack",45);
		if(PlayerPrefs.GetFloat("GunDamn") == 0)
			PlayerPrefs.SetFloat("GunDamn",60);
		
		if(PlayerPrefs.GetFloat("NumBody") == 0)
			PlayerPrefs.SetFloat("NumBody",1);
		if(PlayerPrefs.GetFloat("NumHit") == 0)
			PlayerPrefs.SetFloat("NumHit",1);
		if(PlayerPrefs.GetFloat("NumAttack") == 0)
			PlayerPrefs.SetFloat("NumAttack",1);
		if(PlayerPrefs.GetFloat("NumDamn") == 0)
			PlayerPrefs.SetFloat("NumDamn",1);
		
		
		GameObject gun =GameObject.Find("Gun");
		// Widgets are found by path under Gun, for example "GunBody/cur_slider".
		for (int i  = 0; i<names.Length; i++) {
			UISlider _s_cur = gun.transform.Find(names[i] + "/cur_slider").GetComponent<UISlider>();
			UISlider _s_nex = gun.transform.Find(names[i] + "/nex_slider").GetComponent<UISlider>();
			UILabel lbl_nex = gun.transform.Find(names[i] + "/Add").GetComponent<UILabel>();
			UILabel lbl = gun.transform.Find(names[i] + "/Value").GetComponent<UILabel>();
			
			Item item = new Item(lbl,lbl_nex,_s_cur,_s_nex);
			items.Add(names[i],item);
			// Each of the four cases loads the saved value and sets the scale to 100.
			switch (i) {
			case 0:
				item.num_start = PlayerPrefs.GetFloat("GunBody");
				item.num_end = 100;
				break;
			case 1:
				item.num_start = PlayerPrefs.GetFloat("GunHit");
				item.num_end = 100;
				break;
			case 2:
				item.num_start = PlayerPrefs.GetFloat("GunAttack");
				item.num_end = 100;
				break;
			case 3:
				item.num_start = PlayerPrefs.GetFloat("GunDamn");
				item.num_end = 100;
				break;
			}
		}	
		// Starting display with no preview: both sliders are equal and the "+" label is hidden.
		foreach(DictionaryEntry de in items){
			Item item = (Item)de.Value;
			item.cur.value = item.num_start/item.num_end;
			item.nex.value = item.num_start/ item.num_end;
			item.add.gameObject.SetActive (false);
			item.value.text = item.num_start.ToString();
		}	
	}
	
	/// <summary>
	/// Branches on the clicked object's name. The checks are separate ifs, so each name reaches
	/// only its own block.
	/// </summary>
	void OnClick(GameObject go){
		if (go.name == "AddBtn") {
			Loading.LevelName = "16_ShopScene";
			Application.LoadLevel("1_LoadScene");
		}

		if (go.name == "BtnPlay") {
			Loading.LevelName = "2_MissionScene";
			Application.LoadLevel("1_LoadScene");
		}
		
		// Stat buttons pass their increments (Body 6, Hit 7, Attack 5, Damn 8) and slide the
		// update button in.
		if(go.name == "BtnBody")
		{
			BtnClick("GunBody",6,"NumBody");
			ShowUpdateBtn(true);
		}
		
		if(go.name == "BtnHit")
		{
			BtnClick("GunHit",7,"NumHit");
			ShowUpdateBtn(true);
		}
		
		if(go.name == "BtnAttack")
		{
			BtnClick("GunAttack",5,"NumAttack");
			ShowUpdateBtn(true);
		}
		
		if(go.name == "BtnDamn")
		{
			BtnClick("GunDamn",8,"NumDamn");
			ShowUpdateBtn(true);
		}
		
		
		if(go.name == "UpdateBtn")
		{
			// The upgrade costs 100, but with exactly 100 gold the method returns and nothing
			// changes.
			if(InfoVo.Instance.gold <= 100) return;
				
			InfoVo.Instance.gold-=100;
			gold.text= InfoVo.Instance.gold.ToString();
			
			// name_choose is set only by BtnClick. If no stat was picked yet, items[null] throws
			// before Update runs.
			Item item = (Item)items[name_choose];
			item.Update(name_choose);
		}
		
		if (go.name == "Back") {
			Loading.LevelName = "0_OpenScene";
			Application.LoadLevel("1_LoadScene");
		}
	}		
	
	/// <summary>
	/// Tweens the update button over 0.5 s, to x 531 when shown and x 749 when hidden.
	/// </summary>
	public void ShowUpdateBtn(bool b){
		if (b) {
			TweenPosition.Begin(btn_Update.gameObject,0.5f,new Vector3(531,-170,0));	
		}else{
			TweenPosition.Begin(btn_Update.gameObject,0.5f,new Vector3(749,-170,0));
		}
	}	
	
	/// <summary>
	/// Previews the chosen item and resets all the others, so at most one preview is visible. The
	/// key test compares references. It matches because the keys in Start and the names passed from
	/// OnClick are identical string literals.
	/// </summary>
	public void BtnClick(string name,float add,string num){
		foreach(DictionaryEntry de in items){
			if(de.Key == (object)name){
				name_choose = name;
				Item item = (Item)de.Value;
				item.Add(add,name,num);	
			}else{
				Item item = (Item)de.Value;
				item.Reset ();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
