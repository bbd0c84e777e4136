/*
 * Fills three stage items with fixed data each time the panel is enabled, and starts a
 * single-player game when any item is clicked, whatever key it reports.
 */
using UnityEngine;

public class P5UI_300_NormalGame : MBehaviour {

	public NormalGameItem[] m_ItemList;
	
	void Start () {
		for(int i = 0; i < m_ItemList.Length; ++i){
			m_ItemList[i].d_OnItemClick = OnItemClick;
		}
	}
	
	void OnEnable () {
		m_ItemList[0].Setup(1111, 2222, "Condition A", 3333, 1, "Normal Stage One", true);
		m_ItemList[1].Setup(4444, 5555, "Condition B", 6666, 2, "Normal Stage Two", true);
		m_ItemList[2].Setup(7777, 8888, "Condition C", 9999, 3, "Normal Stage Three", false);
	}
	
	void OnItemClick(string i_key){
		MjGameControl.GameMode = GameMode.SinglePlayer;
		OpenPanelButton.Open(null);
		MjHUD.instance.SetActive(false);
		MjGameControl.instance.StartGame();
	}
}
