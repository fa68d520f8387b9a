using System;
using UnityEngine;

namespace UIEditor.Node
{
	/// <summary>
	/// A call a designer sets up on a button: a method by name on the components of a target
	/// object, with an optional text argument.
	/// </summary>
	[Serializable]
	public class Expression
	{
		public GameObject target;
		public string method;
		public string argument;

		public void Run()
		{
			if (string.IsNullOrEmpty(argument))
			{
				target.SendMessage(method);
			}
			else
			{
				target.SendMessage(method, argument);
			}
		}
	}
}
