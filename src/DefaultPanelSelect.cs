/*
 * Each time it is enabled, hides every child except the default panel and shows that one, unless
 * the default is already active.
 */
using UnityEngine;

public class DefaultPanelSelect : MonoBehaviour {
	public Transform defaultPanel;
	protected virtual void OnEnable(){
		if( defaultPanel.gameObject.activeSelf ){
			return;
		}
		Transform trn = transform;
		for( int i = 0; i < trn.childCount; i++ ){
			Transform child = trn.GetChild(i);
			if( child != defaultPanel ){
				child.gameObject.SetActive( false );
			}
		}
		defaultPanel.gameObject.SetActive( true );
	}
}
