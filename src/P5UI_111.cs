/*
 * Manages an array of DailyItem entries. Init initializes each entry and subscribes OnItemClick to
 * its click event, then Start fills every entry with the same placeholder icon and count and a key
 * built from its index.
 */
using UnityEngine;

public class P5UI_111 : MonoBehaviour {

	#region prpperty

    public DailyItem[] m_itemList;
	#endregion

	#region unity function

	void Start() {
		Init();
		for(int i = 0; i < m_itemList.Length; ++i){
			m_itemList[i].Setup("ICNIT001",10,false,"DailyItem "+i);
		}
	}
	#endregion

	#region interface method

	public void Init() {
		for(int i = 0; i < m_itemList.Length; ++i){
            m_itemList[i].Init();
			// Uses +=, so each further Init call adds one more subscription, and a single click
			// then logs once for each call.
			m_itemList[i].d_OnItemClick	+= OnItemClick;
		}
	}

    public void OnItemClick (string i_key)
    {
        Debug.Log("OnItemClick key = "+i_key);
    }

	/// <summary>
	/// i_index must be a valid position in m_itemList.
	/// </summary>
	public void SetupDailyItem(int i_index,string i_Icon,int i_Count,bool i_IsCheck,string i_key) {
        m_itemList[i_index].Setup(i_Icon,i_Count,i_IsCheck,i_key);
	}
	#endregion
}
