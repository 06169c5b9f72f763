// Stand-in for the UI kit the views are built with: Popup, AnimatedButton, AnimatedUpButton, SpriteSwapper.
using UnityEngine;
using UnityEngine.UI;

/// <summary>A popup window: Open shows it at full size, Close hides it.</summary>
public class Popup : MonoBehaviour
{
	public void Open()
	{
		gameObject.SetActive(true);
		transform.localScale = Vector3.one;
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}

/// <summary>A kit button; interactable false disables it.</summary>
public class AnimatedButton : MonoBehaviour
{
	public bool interactable = true;
}

public class AnimatedUpButton : MonoBehaviour
{
	public bool interactable = true;
}

/// <summary>A two-state switch: starts "on" (_swapped true, enabledSprite); each SwapSprite flips it
/// and shows the matching sprite on this object's Image.</summary>
public class SpriteSwapper : MonoBehaviour
{
	public Sprite enabledSprite;
	public Sprite disabledSprite;

	public bool _swapped { get; private set; } = true;

	public void SwapSprite()
	{
		_swapped = !_swapped;
		Image image = GetComponent<Image>();
		if (image != null)
		{
			image.sprite = _swapped ? enabledSprite : disabledSprite;
		}
	}
}
