/*
 * Numbers the buttons under this object and grants gold when one is clicked. Start renames each
 * child UIButton with a running counter and writes a caption into its NameLabel. The counter
 * starts at 0 under "Scroll View Money" and at 10 under "Scroll View Shop". OnClick parses the
 * name back to an int, shows it in IndexLabel and adds it to gold.
 */
using UnityEngine;

public class ItemHandler : MonoBehaviour {
	
	private UIButton[] btns;
	private UILabel label;
	private UIPanel panel;
	
	private string scroll;
	public UILabel Money;
	public UILabel Gold;
	
	// Use this for initialization
	void Start () {		
		Money.text = InfoVo.Instance.money.ToString();
		Gold.text = InfoVo.Instance.gold.ToString();
		label = GameObject.Find ("IndexLabel").GetComponent<UILabel> ();

		btns = gameObject.GetComponentsInChildren<UIButton>();

		int count = 0; 
		
		// If the parent has neither name, count stays 0 and scroll stays null, so captions use the
		// "Shop" format.
		if(gameObject.transform.parent.gameObject.name == "Scroll View Money")
		{
			count = 0;
			scroll = "Money";
		}if(gameObject.transform.parent.gameObject.name == "Scroll View Shop")
		{
			count = 10;
			scroll = "Shop";
		}
		foreach (UIButton btn in btns) {
			btn.gameObject.name = count.ToString();
			UILabel[] labels = btn.gameObject.GetComponentsInChildren<UILabel>();
			foreach(UILabel text in labels){
				if(text.name =="NameLabel"){
					if(scroll=="Money")
						text.text = string.Format ("Money  {0}",count.ToString());	
					else 
						
						text.text = string.Format ("Shop  {0}",count.ToString());
				}
			}
			
			UIEventListener.Get (btn.gameObject).onClick = OnClick;
			count++;
		}
		panel = gameObject.transform.parent.GetComponent<UIPanel>();
	}
	
	void OnClick(GameObject go){
		label.text = go.name;
		
		// Example: the third button in the shop scroll is named "12" and adds 12 gold.
		InfoVo.Instance.gold +=System.Convert.ToInt32(go.name);
		Gold.text = InfoVo.Instance.gold.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
