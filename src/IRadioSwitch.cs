/// <summary>
/// change panel.
/// </summary>
public interface IRadioSwitch
{
	/// <summary>
	/// The interface sets no range for idx; each implementation interprets it.
	/// </summary>
	void SetPanel ( int idx );
}
