// Stands in for UnityEngine.UI.Text, TextAnchor and the inspector attributes the scripts carry.
using System;

namespace UnityEngine.UI
{
	/// <summary>
	/// Text here is a bare Behaviour that only holds a string, not Unity's Graphic-based text.
	/// </summary>
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperCenter = 1 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }
}
