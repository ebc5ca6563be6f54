using UnityEngine;

public class FPS : MonoBehaviour
{
	
		
		// Attach this to a UILabel holder to make a frames/second indicator.
	//
		// It calculates frames/second over each updateInterval,
		// so the display does not keep changing wildly.
	//
		// It is also fairly accurate at very low FPS counts (<10).
		// We do this not by simply counting frames per interval, but
		// by accumulating FPS for each frame. This way we end up with
		// correct overall FPS even if the interval renders something like
		// 5.5 frames.
		
		
		public float updateInterval = 0.5F;
		public UILabel FPS_Text;
		private float accum   = 0; // FPS accumulated over the interval
		private float frames  = 0; // Frames drawn over the interval
		private float timeleft; // Left time for current interval
		
		/// <summary>
		/// Without a label there is nothing to show, so the component disables itself and Update
		/// never runs.
		/// </summary>
		void  Start()
		{
			if (FPS_Text == null) {
				print("FramesPerSecond needs a UILabel component!");
				enabled = false;
				return;
			}
			Debug.Log("FPS called");
			// Caps rendering at 60 frames per second, so the counter reads at most about 60 at
			// normal time scale.
			Application.targetFrameRate = 60;
			
			
			
			timeleft = updateInterval;  
		}
		
		void  Update()
		{
			timeleft -= Time.deltaTime;
			// Sums per-frame rates scaled by time scale; frames of 0.02s and 0.03s add 50 and
			// 33.3, averaging 41.7.
			accum += Time.timeScale/Time.deltaTime;
			++frames;
			
			// Interval ended - update GUI text and start new interval
			if( timeleft <= 0.0 )
			{
				// Shown value is the mean of per-frame rates, not frames divided by elapsed time.
				FPS_Text.text = "FPS = " + (accum/frames).ToString("f2");
				
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;
			}
		}
}
