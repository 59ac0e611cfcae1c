// Stand-in for the engine's UI add-on: a button's interactable flag and a label's text.
namespace UnityEngine.UI
{
	public class Button : Component
	{
		public bool interactable = true;
	}

	public class Text : Component
	{
		public string text = "";
	}
}
