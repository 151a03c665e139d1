/*
 * Averages the per-frame rates over each updateInterval seconds, then writes the result to
 * FPS_String and, if a GUIText is attached, to its text and colour.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour {
	public float updateInterval = 0.5f;
	private float accum = 0;
	private int frames = 0;
	private float timeleft;
    public Color TextColor;

    public string FPS_String;

    private void Start() {
        timeleft = updateInterval;
    }

    private void Update() {
        timeleft -= Time.deltaTime;
        // Adds this frame's rate scaled by timeScale; a 0.02 s frame at timeScale 1 adds 50, so
        // accum / frames is the mean rate.
        accum += (Time.timeScale) / Time.deltaTime;
        frames++;

        if (timeleft <= 0.0) {
            float fps = accum / frames;

            if (GetComponent<GUIText>() != null) { 
                string format = string.Format("{0:F2} FPS", fps);
                GetComponent<GUIText>().text = format;

                // Below 10 shows red, 10 up to 24 green, and anything higher TextColor.
                if (fps < 10) {
                    GetComponent<GUIText>().material.color = Color.red;
                }
                else if (fps < 24) {
                    GetComponent<GUIText>().material.color = Color.green;
                }
                else {
                    GetComponent<GUIText>().material.color = TextColor;
                }
            }

            FPS_String = "FPS - " + string.Format("{0:0.00}", fps);
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
