using UnityEngine;

public class example : MonoBehaviour
 {

    // Attach this script as a Component of a GameObject to see
    // the FPS display.
    // The calculation of fps is as follows:
    // drawn frames / seconds = fps.

    // Please note that FPS isn't a very good measure of
    // performance; real games often cannot run at full FPS all the time.

    // The interval in seconds from the last FPS update. This, inversely, is the FPS update frequency.
    public float updateInterval = 0.5f;

    // Time at which the current interval started.
    private double lastInterval;

    // Number of frames drawn in the current interval.
    private int frames = 0;

    // The current fps.
    private float fps;

    void Start() {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void OnGUI() {
        // Display two fractional digits (f2 format).
        GUILayout.Label(" " + fps.ToString("f2"));
    }

    void Update() {
        // Counted every frame; the readout only refreshes once an interval longer than
        // updateInterval has passed.
        ++frames;
        
        float timeNow = Time.realtimeSinceStartup;

        // Interval ended - update GUI text and start new interval.
        if (timeNow > lastInterval + updateInterval) {
            // Frames counted over elapsed real seconds, e.g. 30 frames in 0.5 s gives 60. Real
            // time is used so a paused or slowed timeScale does not skew the reading.
            fps = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
        
    }
}
