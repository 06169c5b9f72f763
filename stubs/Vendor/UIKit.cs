// Stand-in for the UI kit the views are built with: Popup, AnimatedButton, AnimatedUpButton, SpriteSwapper.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A popup window: Open shows it at full size, Close destroys it after its close animation.</summary>
public class Popup : MonoBehaviour
{
	/// <summary>Shows the popup; one still closing is hidden first, so it opens anew.</summary>
	public void Open()
	{
		if (closing)
		{
			StopAllCoroutines();
			closing = false;
			gameObject.SetActive(false);
		}
		gameObject.SetActive(true);
		transform.localScale = Vector3.one;
	}

	/// <summary>Plays the close animation (0.3 s of unscaled time), then destroys the popup.</summary>
	public void Close()
	{
		closing = true;
		StartCoroutine(Hide(Time.unscaledTime + 0.3f));
	}

	bool closing;

	IEnumerator Hide(float end)
	{
		while (Time.unscaledTime < end)
		{
			yield return null;
		}
		closing = false;
		Destroy(gameObject);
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
