/*
 * Stretches a widget, this transform or the child positions along one axis on screens wider than
 * 9:16, or taller than 16:9 in horizontal mode. The first Start to run computes a fixRate from the
 * screen size and its own orientation, and that value is shared. Every later instance reuses it,
 * whatever its own orientation. Each instance then applies the fix chosen by type once, in Start.
 */
using UnityEngine;

public class AspectRatioFixer : MonoBehaviour
{
	public enum orientationType
	{
		vertical,
		horizontal
	}

	public enum fixerType
	{
		scaleThis,
		scaleThisAndChildren,
		repositionChildren,
		scaleThisAndRepositionChildren
	}

	public fixerType type;

	public orientationType orientation;

	private static bool init = false;

	private static bool needFix = false;

	private static float fixRate = 1f;

	private static void initialize(orientationType orient)
	{
		float currentScreenRate = (float)Screen.width / (float)Screen.height;
		if (orient == orientationType.horizontal)
		{
			currentScreenRate = 1f / currentScreenRate;
		}
		// The ratio is width over height, inverted for horizontal, and 0.5625 is 9:16. A 1536 by
		// 2048 portrait screen gives 0.75, so fixRate is 0.75 / 0.5625, about 1.33. A 1080 by 1920
		// screen gives 0.5625 and is left alone.
		if (currentScreenRate > 0.563f)
		{
			needFix = true;
			fixRate = currentScreenRate / 0.5625f;
		}
		init = true;
	}

	private void Start()
	{
		if (!init)
		{
			initialize(orientation);
		}
		if (!needFix)
		{
			return;
		}
		switch (type)
		{
		case fixerType.scaleThis:
			ScaleThis();
			break;
		case fixerType.scaleThisAndChildren:
			ScaleThisAndChildren();
			break;
		case fixerType.repositionChildren:
			RepositionChildren();
			break;
		case fixerType.scaleThisAndRepositionChildren:
			ScaleThis();
			RepositionChildren();
			break;
		}
	}

	private void ScaleThis()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			if (orientation == orientationType.vertical)
			{
				widget.SetDimensions((int)(widget.localSize.x * fixRate), (int)widget.localSize.y);
			}
			else
			{
				widget.SetDimensions((int)widget.localSize.x, (int)(widget.localSize.y * fixRate));
			}
		}
	}

	private void ScaleThisAndChildren()
	{
		base.transform.localScale = ((orientation == orientationType.horizontal) ? new Vector3(1, fixRate, 1) : new Vector3(fixRate, 1, 1));
	}

	private void RepositionChildren()
	{
		Transform myTrans = base.transform;
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform child = myTrans.GetChild(i);
			child.localPosition = ((orientation == orientationType.horizontal) ? new Vector3(child.localPosition.x, fixRate * child.localPosition.y, child.localPosition.z) : new Vector3(fixRate * child.localPosition.x, child.localPosition.y, child.localPosition.z));
		}
	}
}
