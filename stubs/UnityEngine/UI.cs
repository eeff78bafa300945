// Stand-in for Unity's UI (UnityEngine.UI): plain, no renderer. Graphic (colour, raycastTarget), Image
// (sprite) and Text (text): state only, for the scripts to set and the host to show.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		string _text = string.Empty;

		public string text
		{
			get { return _text; }
			set { _text = value ?? string.Empty; }
		}
	}
}
