// Stand-in of the Unity engine: the attributes the scripts carry, and AndroidJavaClass (there is no Java here).
using System;

namespace UnityEngine
{
	/// The editor's menu item on a behaviour; the host runs it by this name.
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenuAttribute : Attribute
	{
		public string menuItem;
		public ContextMenuAttribute(string itemName) { menuItem = itemName; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only one type; Unity's RequireComponent also takes two or three.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class AndroidJavaClass : IDisposable
	{
		string _className;

		public AndroidJavaClass(string className) { _className = className; }

		/// No Java here: logs the call and answers nothing (an empty string for a string).
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass " + _className + "." + methodName + ": no Java here");
			return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
		}

		public void CallStatic(string methodName, params object[] args) { Debug.Log("AndroidJavaClass " + _className + "." + methodName + ": no Java here"); }

		public void Dispose() { }
	}
}
