/*
 * Measures the frame rate over fixed intervals and draws it in the top-left corner in a colour for
 * its band. Update adds up each frame's rate and, when the interval runs out, averages it into the
 * text and colour that OnGUI draws while showFPS is set.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    public float updateInterval = 0.5f;

    public bool showFPS = false;

    private float accum   = 0;  // FPS accumulated over the interval
    private int   frames  = 0;  // Frames drawn over the interval
    private float timeleft;     // Left time for current interval
    private string framesText = string.Empty;
    private Color framesColor = Color.white;

    private Color okColor = Color.white;
    private Color warningColor = Color.white;
    private Color dangerColor = Color.white;

    void Awake()
    {
        // Keeps the counter alive across scene loads.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // Halving channels gives light green for ok, yellow for warning and light red for danger.
        okColor.r = 0.5f;
        okColor.b = 0.5f;
        warningColor.b = 0.5f;
        dangerColor.g = 0.5f;
        dangerColor.b = 0.5f;
        timeleft = updateInterval;  
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // With timeScale 1 at 60 frames per second each frame adds 60, so 30 frames in 0.5 s
        // average to 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            float fps = accum/frames;
            framesText = string.Format("{00:F2}",fps);

            if(fps < 10) //Danger
            {
                framesColor = dangerColor;
            }
            else if(fps < 30) //Warning
            {
                framesColor = warningColor;
            }
            else //Ok
            {
                framesColor = okColor;
            }

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    void OnGUI()
    {
		if(showFPS) {
	        GUI.skin.label.alignment = TextAnchor.UpperLeft;
	        GUI.skin.label.fontSize = 30;
	        GUI.contentColor = Color.black;
	        // A black copy one pixel right and down gives the coloured label below it a shadow.
	        GUI.Label( new Rect( 6, 6, 100, 60 ), framesText);
	        GUI.contentColor = framesColor;
			GUI.Label( new Rect( 5, 5, 100, 60 ), framesText);
			GUI.contentColor = Color.white;
		}
    }
}
