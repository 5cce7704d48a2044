/*
 * Shows the frame time, frame rate and running time in red at the screen's top left. It
 * deactivates itself in Awake, so nothing shows until something enables it.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    float totalTime = 0.0f;

    void Awake(){
        gameObject.SetActive(false);
    }

    void Update()
    {
        totalTime += Time.unscaledDeltaTime;
        // Exponential average: each frame moves the estimate 10% of the way toward the latest
        // frame time.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);


        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color (1.0f, 0.0f, 0.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;

        string text = string.Format("{0:0.0} ms ({1:0.} fps) || Time: {2:0}", msec, fps, totalTime);

        GUI.Label(rect, text, style);
    }
}
