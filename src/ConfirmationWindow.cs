/*
 * Drives one shared confirmation window through static calls. Create fills it either with plain
 * text or with text plus a price and currency icon, shows it and stores the callback. Confirm
 * hides it and passes the answer to that callback.
 */
using UnityEngine;

public class ConfirmationWindow : MonoBehaviour {

	public UILabel description;
	public UILabel halfDes;
	public UILabel priceLabel;
	public UISprite gem;
	public UISprite coin;
	public GameObject window;

	/// <summary>
	/// Set in Awake, so every static call needs this component to have woken first.
	/// </summary>
	static ConfirmationWindow instance;
	GenericCallback<bool> cb;

	void Awake(){
		instance = this;
	}

	public static void Create( string text, GenericCallback<bool> callback ){
		instance.description.text = text;
		instance.halfDes.text = string.Empty;
		instance.priceLabel.text = string.Empty;
		instance.gem.enabled = false;
		instance.coin.enabled = false;
		instance.window.SetActive( true );
		instance.cb = callback;
	}

	public static void Create( string text, ItemCost cost, GenericCallback<bool> callback ){
		instance.description.text = string.Empty;
		instance.halfDes.text = text;
		// Gem prices show the raw number, while coin prices go through the coin formatter.
		instance.priceLabel.text = ( cost.currency == InGameCurrency.gem ) ? cost.amount.ToString() : StringFunction.MjCoinString( cost.amount );
		instance.gem.enabled = cost.currency == InGameCurrency.gem;
		instance.coin.enabled = cost.currency == InGameCurrency.coin;
		instance.window.SetActive( true );
		instance.cb = callback;
	}

	public static void Confirm( bool confirm ){
		instance.window.SetActive( false );
		if( instance.cb != null ){
			instance.cb( confirm );
		}
	}
}
