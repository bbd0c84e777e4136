namespace NativeDialogModes
{
	/// <summary>
	/// Eo: E modes.
	/// </summary>
	public enum eModes
	{
		/// <summary>
		/// The WEBVIE w_ DIALO g_ MODE.
		/// </summary>
		WEBVIEW_DIALOG_MODE,
		
		/// <summary>
		/// The FAS t_ AP p_ SWIT c_ SHAR e_ DIALOG.
		/// </summary>
		FAST_APP_SWITCH_SHARE_DIALOG
	}
};
