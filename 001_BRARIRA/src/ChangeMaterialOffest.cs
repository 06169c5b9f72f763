using UnityEngine;

/// <summary>
/// Scrolls the material's texture by speed per second, in real time when isIgnoreTimeScale is set.
/// </summary>
public class ChangeMaterialOffest : MonoBehaviour
{
	public Vector2 speed;
	public bool isIgnoreTimeScale = true;
	private Material myMaterial;

	void Awake()
	{
		myMaterial = GetComponent<Renderer>().material;
	}

	void Update()
	{
		myMaterial.mainTextureOffset += speed * (isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
	}
}
