/*
 * Persistent debug overlay that draws a smoothed FPS reading in the lower right and two buttons
 * that load build scenes 0 and 1. Update smooths frame time with an exponential moving average.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Scripts : MonoBehaviour
{
    void Start()
    {
        // Keeps the overlay alive across the scene loads its buttons trigger.
        DontDestroyOnLoad(this);
    }
    private float deltaTime = 0.0f;

    public void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        style.alignment = TextAnchor.LowerRight;
        style.fontSize = (int)(Screen.height * 0.06);
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.} fps", fps);
        GUI.Label(rect, text, style);

        GUI.skin.button.fontSize = (int)(0.035f * Screen.width);
        var w = 0.35f * Screen.width;
        var h = 0.15f * Screen.height;
        var lx = 0.1f * Screen.width;
        var rx = 0.55f * Screen.width;
        Rect btnRect = new Rect(lx, 0.9f * Screen.height, w, h);
        if (GUI.Button(btnRect, "Scene Admob"))
        {
            SceneManager.LoadScene(0);
        }

        Rect btnRect2 = new Rect(rx, 0.9f * Screen.height, w, h);
        if (GUI.Button(btnRect2, "Scene Algor"))
        {
            SceneManager.LoadScene(1);
        }
    }
    private void Update()
    {
        // Moves the average 10% toward the latest frame time each frame; from 0.02 with a 0.03
        // frame it becomes 0.021, about 48 fps.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }
}
