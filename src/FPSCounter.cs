using UnityEngine;
using TMPro;

public class FPSCounter : MonoBehaviour
{
	public TextMeshProUGUI txt;

	private float updateInterval = 0.5f;
	private float accum = 0;
	private int frames = 0;
	private float timeleft;	
	
	void Start()
	{
		timeleft = updateInterval;
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds instant frames per second scaled by timeScale; a paused frame (deltaTime 0) adds 0.
		accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
		++frames;
		
		// Shows the mean over about 0.5 s, then resets.
		if(timeleft <= 0.0)
		{
			txt.text = "" + (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
