/*
 * Shows a frame-rate readout on a UI Text in debug builds only; in other builds the object
 * destroys itself in Awake. Each frame adds timeScale/deltaTime to a running sum and counts the
 * frame. When updateInterval seconds have passed, the average is written as "fps:targetFrameRate",
 * coloured red below 10, yellow below 30 and green otherwise, and the sums restart.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telravo
{
    public class HUDFPS : MonoBehaviour
    {
        public  float updateInterval = 0.5f;

        private float accum;
        private int frames;
        private float timeleft;
        private Text  label;

        private void Awake()
        {
            if(Debug.isDebugBuild)
            {
                label = GetComponent<Text>();

                if(label == null)
                {
                    Debug.Log("UtilityFramesPerSecond needs a UI.Text component!");
                    // Disabling the component stops Update, which would otherwise use the null
                    // label.
                    enabled = false;
                    return;
                }

                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            timeleft = updateInterval;
        }

        private void Update()
        {
            if(!Debug.isDebugBuild)
            {
                return;
            }

            timeleft -= Time.deltaTime;
            // Example: with timeScale 1 and deltaTime 0.02, each frame adds 50; 25 such frames
            // fill a 0.5 s interval, accum reaches 1250, and fps is 1250/25 = 50, shown in green.
            accum += Time.timeScale/Time.deltaTime;
            ++frames;

            // Interval ended - update GUI text and start new interval
            if(timeleft <= 0.0)
            {
                float fps    = accum/frames;
                label.text = string.Format("{0:F0}:{1}", fps, Application.targetFrameRate);

                if(fps < 10)
                {
                    label.color = Color.red;
                }
                else if(fps < 30)
                {
                    label.color = Color.yellow;
                }
                else
                {
                    label.color = Color.green;
                }

                timeleft = updateInterval;
                accum    = 0.0f;
                frames   = 0;
            }
        }
    }
}
