using UnityEngine;

/// <summary>
/// Shows each string in turn for tutorialLabelDuration seconds with tutorialLabelGap seconds
/// between, after initialDelay.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public string[] tutorial;

	protected float tutorialTime = 0;
	public float tutorialLabelDuration = 5.0f; //time (in seconds) to show each label
	public float tutorialLabelGap = 1.0f; //gap (in seconds) to befor showing the next label
	public float initialDelay = 0; //time from startup that the intro should be shown
	protected float delayTimer = 0;

	//area to show tutorial
	public Rect labelRectInScreen = new Rect(0,0,1,0.25f);

	//style for label
	public GUIStyle labelStyle = new GUIStyle();

	//resets the tutorial to restart next time it's drawn
	public void Reset(){
		tutorialTime = delayTimer = 0;
	}


	/// <summary>
	/// Timing runs in FixedUpdate, so it advances with physics steps and stops when timeScale is 0.
	/// </summary>
	void FixedUpdate()
	{
		if(delayTimer < initialDelay)
		{
			delayTimer += Time.deltaTime;
			return;
		}

		//progress tutorial time
		tutorialTime += Time.deltaTime;
	}

	void OnGUI()
	{
		if(Time.timeScale == 0) return;


		if(delayTimer < initialDelay) return;

		// Example: 3 labels, 5s each and 1s gaps give 3*5 + 2*1 = 17 seconds in all.
		float totalTime = (tutorial.Length * tutorialLabelDuration) + (tutorial.Length-1) * (tutorialLabelGap);

		//return if we've shown every label and are past the point we need to show
		if(tutorialTime > totalTime) return;


		if(tutorial != null && tutorial.Length > 0 &&
		                        tutorialTime <= totalTime)
		{
			//which label we are showing
			float index = (tutorialTime/(tutorialLabelDuration + tutorialLabelGap));

			//time we finish displaying the current label
			float endTime = (Mathf.FloorToInt(index) * (tutorialLabelDuration + tutorialLabelGap)) + tutorialLabelDuration;

			foreach(string label in tutorial)
			{
				// Compared by value, so duplicate strings in the array are drawn together while
				// either is due.
				if(label == tutorial[Mathf.FloorToInt(index)] &&
				   endTime >= tutorialTime)
				{
                    Global.borderLabel(new Rect(labelRectInScreen.xMin * Screen.width,
                        labelRectInScreen.yMin * Screen.height,
                        labelRectInScreen.width * Screen.width,
                        labelRectInScreen.height * Screen.height), label, Color.black, 2, labelStyle);
				}
			}
		}
	}
}
