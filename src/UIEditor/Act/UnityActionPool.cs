using System.Collections.Generic;
using UIEditor.Node;
using UnityEngine;

namespace UIEditor.Act
{
	/// <summary>
	/// A stored action, saved as Resources/Action/&lt;id&gt;.asset: the calls it runs, in order.
	/// </summary>
	public class UnityActionPool : ScriptableObject
	{
		public string id;
		public List<Expression> actions = new List<Expression>();

		public void Run()
		{
			foreach (Expression action in actions)
			{
				action.Run();
			}
		}
	}
}
