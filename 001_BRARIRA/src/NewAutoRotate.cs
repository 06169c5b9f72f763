/*
 * Spins the object every frame around each listed axis in the chosen space, at m_speed degrees per
 * second. It uses real elapsed time when time scale is ignored and scaled frame time otherwise.
 */
using UnityEngine;

public class NewAutoRotate : MonoBehaviour {
    public float m_speed = 0.0f;
	public Axis[] m_axis;	
    float m_lastFrameTime = 0;
    public Space m_space;
    public bool m_isIgnoreTimeScale = true;
    // Use this for initialization
    void Start () {
        // Seeds the real-time clock so that the first unscaled frame measures only the time
        // elapsed since Start.
        m_lastFrameTime = Time.realtimeSinceStartup;
    }
    // Update is called once per frame
    void Update () {
        float deltaTime = 0.0f;
        if (m_isIgnoreTimeScale)
        {
            // This is real time since the previous Update, so rotation continues while
            // Time.timeScale is 0.
            deltaTime = Time.realtimeSinceStartup - m_lastFrameTime;
            m_lastFrameTime = Time.realtimeSinceStartup;
        } else
        {
            deltaTime = Time.deltaTime;
        }
        // Each entry adds a separate rotation, so listing an axis twice doubles the speed around
        // it.
        for (int i = 0; i < m_axis.Length; i++)
	{
	    if (m_axis[i] == Axis.X)
	    {
	        transform.Rotate(Vector3.right * m_speed * deltaTime, m_space);
	    }
	    else if (m_axis[i] == Axis.Y)
	    {
            transform.Rotate(Vector3.up * m_speed * deltaTime, m_space);
	    }
	    else
	    {
            // Any entry other than X or Y rotates around Z.
            transform.Rotate(Vector3.forward * m_speed * deltaTime, m_space);
	    }
	}
	}
}
