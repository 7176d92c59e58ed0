/*
 * Keeps a beat clock from the audio DSP time, for enemies and UI to query. `Update` sets the
 * one-frame flags for a new beat and a new timing window. The query methods work out beat, bar and
 * offset from the current song position each time they are called. The GameObject's parent
 * survives scene loads, so the clock keeps counting across levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Conductor : MonoBehaviour
{
	public float bpm = 120.0f;
	public float offset = 0.0f;
	private double dspOrigin;
	[HideInInspector]
	public double beatLength;

	private AudioSource song;

	private int lastBeat = 0;
	private bool newBeat = false;

	// Timing window and enemy waits
	private bool lastWindow = false;
	private bool newWindow = false;
	[HideInInspector]
	public double timingWindow;

	// UI and effects
	private Image beatBox;
	
	// Use this for initialization
	void Start ()
	{
		dspOrigin = AudioSettings.dspTime;
		// At 120 bpm, one beat lasts 0.5 seconds.
		beatLength = 1.0 / (bpm / 60d);
		song = GetComponent<AudioSource>();
		// This needs a parent transform to exist.
		DontDestroyOnLoad(transform.parent.gameObject);
		// The window is a beat fraction, as the queries compare it: a quarter beat either side.
		timingWindow = 0.25;
		beatBox = transform.FindChild ("BeatBoxCanvas/BeatBox").GetComponent<Image> ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		
		// `newBeat` is true only on the frame when the whole beat number goes up.
		int newestBeat = getExactBeat ();
		if (newestBeat > lastBeat) {
			lastBeat = newestBeat;
			newBeat = true;
		} else {
			newBeat = false;			
		}

		// Timing & enemy invariant logic
		if ((getCurrentBeat () % 1.0) < timingWindow) {
			// `newWindow` marks only the first frame of the part of the window just after a beat
			// starts, where the beat fraction is below 0.25.
			if (lastWindow) {
				newWindow = false;
			} else {
				lastWindow = true;
				newWindow = true;
			}
		} else {
			lastWindow = false;
			newWindow = false;
		}

		// Beat fading effect
		if(newBeat) {
			beatBox.CrossFadeAlpha(1f, 0f, false);
			beatBox.CrossFadeAlpha(0f, (float) beatLength, false);
		}
	}

	public double getSongPosition () {
		// This is seconds since `Start`, scaled by pitch and shifted by `offset`.
		return (AudioSettings.dspTime - dspOrigin) * song.pitch - offset;
	}

	public double getCurrentBeat () {
		return getSongPosition () / beatLength;
	}

	public int getExactBeat () {
		return (int) getCurrentBeat ();
	}

	public int getCurrentBar () {
		return (int) (getCurrentBeat () / 4);
	}

	public int getBeatInBar () {
		// This rounds to the nearest beat. For example, beat 3.6 rounds to 4, and 4 % 4 gives 0,
		// which counts as a bar start.
		return (int) Mathf.Round ((float) getCurrentBeat ()) % 4;
	}

	public bool isBarStart () {
		if (getBeatInBar () == 0)
			return true;
		else
			return false;
	}

	public bool isNewBeat () {
		return newBeat;
	}

	public bool isInWindow () {
		// The window is the last quarter before a beat and the first quarter after it.
		if ((getCurrentBeat () % 1.0) > (1d - timingWindow) || (getCurrentBeat () % 1.0) < timingWindow)
			return true;
		return false;
	}

	public bool isNewWindow () {
		return newWindow;
	}

	public string getBeatOffset () {
		// Beat 3.9 gives "+0.100000" because it is early, and beat 4.1 gives "-0.100000" because
		// it is late. Any time outside the window returns the window size, "0.250000".
		if ((getCurrentBeat () % 1.0) > (1d - timingWindow))
			return "+" + (1d - (getCurrentBeat () % 1.0)).ToString ("F6");
		else if ((getCurrentBeat () % 1.0) < timingWindow)
			return "-" + (getCurrentBeat () % 1.0).ToString ("F6");
		else
			return timingWindow.ToString ("F6");
	}
}
