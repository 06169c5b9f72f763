using UnityEngine;

/// <summary>
/// Runs in edit mode too, so Start copies the delay in the editor.
/// </summary>
[ExecuteInEditMode]
public class ParticleDelay : MonoBehaviour
{
	public float m_delayTime = 0;
	private float m_preDelay = -1;
	// Use this for initialization
	void Start ()
	{
		m_preDelay = m_delayTime;

	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
