// Stand-in for the game engine (UnityEngine): UI components (Text, Image, Button, Slider). They hold what the code sets; nothing is drawn.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		/// <summary>Fades the rendered alpha only (color is unchanged): nothing to do here.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public void SetNativeSize() { }
	}

	public class Button : MonoBehaviour { }

	public class Slider : MonoBehaviour
	{
		public float value;
	}
}
