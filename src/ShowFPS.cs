/*
 * Shows a debug overlay as a lazily created singleton. Update counts frames and, every
 * UpdateInterval seconds, turns the count into frames per second. OnGUI draws a toggle button, and
 * while Log is on it shows the collected log text in a scroll view plus the FPS label. Log
 * messages come from the Application log callback, which is registered in OnEnable and removed in
 * OnDisable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class ShowFPS : SingerMonoObject<ShowFPS>
{
    private float _lastInterval;
    private int _frames = 0;
    private float _fps;
    private void Awake()
    {
        fpsStyle = new GUIStyle();
        fpsStyle.normal.background = null;//设置背景填充  
        fpsStyle.normal.textColor = new Color(1.0f, 0.0f, 0.0f);//设置字体颜色  
        fpsStyle.fontSize = 40;//当然这是字体大小  
        _frames = 0;
        curTime = 0;
    }
    public float UpdateInterval = 0.5f;
    private float curTime = 0;
    GUIStyle fpsStyle;
    void OnGUI()
    {
         

        if (GUI.Button(new Rect(0f, 0f, 100, 50), "Button"))
            Log = !Log;
        if (!Log)
            return;
        m_scroll = GUILayout.BeginScrollView(m_scroll);
        GUILayout.Label(m_logs);
        GUILayout.EndScrollView();

        GUI.Label(new Rect(100, 100, 200, 200), "FPS:" + _fps, fpsStyle);
    }
    private string m_logs;
    public bool Log;
    Vector2 m_scroll = new Vector2();

    private void Update()
    {
        _frames++;
        curTime += Time.deltaTime;
        if (curTime >= UpdateInterval)
        {
            // Only one interval is subtracted, so leftover time carries into the next window
            // instead of being lost.
            curTime = curTime - UpdateInterval;
            // The frame count is divided by the nominal interval and truncated, e.g. 31 frames in
            // a 0.5 s window shows 62.
            _fps = (int)((float)(_frames) / UpdateInterval);
            _frames = 0;
        }
    }

    internal void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog);
    }

    internal void OnDisable()
    {
        Application.RegisterLogCallback(null);
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Only the message text is kept; the stack trace and log type are ignored.
        m_logs = m_logs + logString + "\n";
    }
}
