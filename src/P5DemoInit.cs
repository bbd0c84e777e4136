/*
 * Loads the text language file "Text/tw" from resources at Awake, before any Start runs.
 */
using UnityEngine;

public class P5DemoInit : MonoBehaviour
{
	void Awake()
	{
		TextLocalization.Language.loadFromResources("Text/tw");
	}
}
