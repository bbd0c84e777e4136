/*
 * Attributes that mark inspector fields as a Spine skin, a Spine animation or an atlas region. The
 * skin and animation attributes carry two optional strings, `startsWith` and `dataField`, which
 * are both empty when they are omitted.
 */
using UnityEngine;

/// <summary>
/// Use for mark field is spine skin, it can be array or list
/// </summary>
public class SpineSkin : PropertyAttribute
{
	public string startsWith = string.Empty;
	public string dataField = string.Empty;

	public SpineSkin (string startsWith = "", string dataField = "")
	{
		this.startsWith = startsWith;
		this.dataField = dataField;
	}
	
}


/// <summary>
/// Use for mark field is spine animation, it can be array or list
/// </summary>
public class SpineAnimation : PropertyAttribute
{
	public string startsWith = string.Empty;
	public string dataField = string.Empty;

	public SpineAnimation (string startsWith = "", string dataField = "")
	{
		this.startsWith = startsWith;
		this.dataField = dataField;
	}
	
}

/// <summary>
/// Use for mark field is spine atlas region
/// </summary>
public class SpineAtlasRegion : PropertyAttribute
{
	
}
