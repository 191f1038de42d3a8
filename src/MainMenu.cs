/*
 * Runs the title screen: Update flips the highlighted choice between Start and Quit and acts on it
 * when confirmed, while OnGUI draws the death and victory tallies, the scrolling warning lines,
 * the selection cursor and the logo every GUI pass. Start fills scrollingTextList, and OnGUI then
 * advances, wraps and randomly drops its entries until only a single closing message is left to
 * cycle. setMainMenuSelection is the one place the selection changes, so each change also plays
 * the blip.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public enum MainMenuSelection
	{
		Start,
		Quit
	}
	
	public bool isTransmissionLost;
	public Font customFont;
	public Texture logoTexture;
	public Texture menuStartTexture;
	public Texture menuQuitTexture;
	public AudioClip mainMenuBlip;
	public MainMenuSelection currentMenuSelection;
	/// <summary>
	/// Latch that lets a held axis register one move; it is cleared on a move and set again only
	/// once the axis reads exactly zero.
	/// </summary>
	private bool canTakeAxisInput = true;
	
	// Variables for scrolling text
	public struct ScrollingText
	{
		/// <summary>
		/// Width in pixels the text is treated as having: it sets how far left the line may go
		/// before wrapping and how far it jumps back.
		/// </summary>
		public float messageLength;
		public string messageString;
		/// <summary>
		/// Added to Screen.width for the starting x, so larger values start the line further off
		/// the right edge.
		/// </summary>
		public float messageHorizontalBuffer;
		/// <summary>
		/// Offset from the vertical middle of the screen; negative values put the line above it.
		/// </summary>
		public float messageVerticalBuffer;
		/// <summary>
		/// Scroll speed in pixels per second of Time.timeSinceLevelLoad.
		/// </summary>
		public float timeScale;
		/// <summary>
		/// Time the current pass began; the x position is measured from here.
		/// </summary>
		public float lastLoopTime;
		public int fontSize;
		public Color customColor;
		
		public ScrollingText(float messageLength, string messageString, float messageHorizontalBuffer, float messageVerticalBuffer, float timeScale, float lastLoopTime, int fontSize, Color customColor)
		{
			this.messageLength = messageLength;
			this.messageString = messageString;
			this.messageHorizontalBuffer = messageHorizontalBuffer;
			this.messageVerticalBuffer = messageVerticalBuffer;
			this.timeScale = timeScale;
			this.lastLoopTime = lastLoopTime;
			this.fontSize = fontSize;
			this.customColor = customColor;
		}
	}
	
	public List<ScrollingText> scrollingTextList = new List<ScrollingText>();
	
	// Use this for initialization
	void Start()
	{
		isTransmissionLost = false;
		
		// All seven lines share a start time but differ in speed, start offset and row, so they
		// drift out of step with each other.
		scrollingTextList.Add(new ScrollingText(999f,
			"PENAL COLONY ND-143X OUT OF CONFEDERATION CONTROL",
			32.0f, -64f, 200f, Time.timeSinceLevelLoad, 32, Color.red));
		
		scrollingTextList.Add(new ScrollingText(999f,
			"QUARANTINE LOCKDOWN ENGAGED. DISTRESS SIGNAL SENT",
			128.0f, 112f, 150f, Time.timeSinceLevelLoad, 32, new Color(1.0f, 0.5f, 0f, 1f)));
		
		scrollingTextList.Add(new ScrollingText(999f,
			"INMATES HAVE ACCESS TO GUARD ARMAMENTS AND ARMORS",
			192.0f, 176f, 180f, Time.timeSinceLevelLoad, 32, new Color(1f, 1f, 0, 1f)));
		
		scrollingTextList.Add(new ScrollingText(999f,
			"BREAKOUT PROTOCOL TO ARREST AND SENTENCE ON SIGHT",
			256.0f, 240f, 125f, Time.timeSinceLevelLoad, 32, new Color(0.85f, 0f, 0.85f, 1f)));
		
		scrollingTextList.Add(new ScrollingText(999f,
			"WARNING: COLONY DRIFTING TOWARD AN ASTEROID CLOUD",
			256.0f, -128f, 175f, Time.timeSinceLevelLoad, 32, new Color(0, 0.85f, 1f, 1f)));
		
		scrollingTextList.Add(new ScrollingText(999f,
			"PERP AGGRESSION WARRANTS EXPEDITED DEATH PENALTY",
			308.0f, -192f, 125f, Time.timeSinceLevelLoad, 32, new Color(1f, 0.75f, 0, 1f)));
		
		scrollingTextList.Add(new ScrollingText(999f,
			"CONFISCATE AND REQUISITION ALL AMMUNITION FOUND",
			512.0f, -384f, 95f, Time.timeSinceLevelLoad, 32, new Color(0.5f, 0.5f, 0.25f, 1f)));
	}
	
	// Update is called once per frame
	void Update()
	{
		// Re-arming only on an exact zero means a held stick or key moves the cursor once and not
		// every frame.
		if (Input.GetAxis("ForwardBackwardAxis") == 0.0f)
		{
			canTakeAxisInput = true;
		}
		
		if(Input.GetButtonDown("Forward")
		|| Input.GetButtonDown("Backward") 
		|| Input.GetAxis("ForwardBackwardAxis") != 0)
		{
			// With only two entries, any forward or backward input just toggles the selection.
			if(canTakeAxisInput == true)
			{
				canTakeAxisInput = false;
				switch(currentMenuSelection)
				{
				case MainMenuSelection.Quit:
					setMainMenuSelection(MainMenuSelection.Start);
					break;
				case MainMenuSelection.Start:
					setMainMenuSelection(MainMenuSelection.Quit);
					break;
				}
			}
		}
			
		if(Input.GetButtonDown("Fire") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
		{
			switch(currentMenuSelection)
			{
			case MainMenuSelection.Start:
				// Loads the scene named "main"; the Quit branch ends the application.
				Application.LoadLevel("main");
				break;
			case MainMenuSelection.Quit:
				Application.Quit();
				break;
			}	
		}
	}
	
	public void OnGUI()
	{
		// Resets the GUI matrix to identity so positions below are plain screen pixels.
		GUI.matrix = Matrix4x4.TRS( new Vector3(0,0,0), Quaternion.identity, new Vector3(1,1,1));
		
		// Draw total deaths at the bottom of the main menu
		GUIStyle newStyle = new GUIStyle();
		newStyle.font = customFont;
		
		// Counts are read from PlayerPrefs on every GUI pass and default to 0 when the keys are
		// missing; a count of exactly 1 gets the singular word.
		int numDeaths = PlayerPrefs.GetInt("deaths", 0);
		newStyle.fontSize = 16;
		newStyle.normal.textColor = Color.red;
		string deathStr =  " Unlawful Deaths";
		if(numDeaths == 1)
			deathStr = " Unlawful Death";
		GUI.Label(new Rect(Screen.width / 2.0f - 80, Screen.height - 64, 64, 96), numDeaths + deathStr, newStyle);
		
		// Draw total victories at the bottom of the main menu
		int numVictories = PlayerPrefs.GetInt("victories", 0);
		newStyle.fontSize = 16;
		newStyle.normal.textColor = Color.green;
		string victoryStr = " Lawful Victories";
		if(numVictories == 1)
			victoryStr = " Lawful Victory";
		GUI.Label(new Rect(Screen.width / 2.0f - 80, Screen.height - 92, 64, 96), numVictories + victoryStr, newStyle);
		
		// Draw scrolling text
		int textListCount = scrollingTextList.Count;
		for(int i = 0;i < textListCount;i++)
		{
			bool hasTextEnded = false;
			newStyle.fontSize = scrollingTextList[i].fontSize;
			newStyle.normal.textColor = scrollingTextList[i].customColor;
			
			float timeNow = Time.timeSinceLevelLoad;
			
			// Example: Screen.width 1024, buffer 32, speed 200 and 2 s elapsed give 1024 + 32 -
			// 400 = 656.
			float newX = Screen.width + scrollingTextList[i].messageHorizontalBuffer - (timeNow - scrollingTextList[i].lastLoopTime) * scrollingTextList[i].timeScale;
			
			// Once the line has moved more than messageLength pixels past the left edge, the pass
			// restarts from now and this frame's x is moved right by one screen width plus
			// messageLength.
			if(newX < -1.0f * scrollingTextList[i].messageLength)
			{
				// List indexing returns a copy of the struct, so the copy is edited and written
				// back for the new start time to persist.
				ScrollingText tmpST = scrollingTextList[i];
				tmpST.lastLoopTime = timeNow;
				scrollingTextList[i] = tmpST;
				newX += (Screen.width + scrollingTextList[i].messageLength);
				hasTextEnded = true;
			}
				
			GUI.Label(new Rect(
				newX,
				Screen.height / 2.0f + scrollingTextList[i].messageVerticalBuffer, 128, 64), scrollingTextList[i].messageString, newStyle);
			
			// Random.Range with ints excludes the upper bound, so 51 of the 101 possible values
			// remove a line that has just wrapped.
			if(hasTextEnded == true && Random.Range(0, 101) <= 50)
			{
				scrollingTextList.RemoveAt(i);
				// Stepping i and the cached count back keeps the loop on the element that slid
				// into this slot.
				i--;
				if(textListCount > 0)
					textListCount--;
				
				if(scrollingTextList.Count <= 0)
				{
					scrollingTextList.Clear();
					
					// The flag lets the closing message be added only once; after it is removed
					// too, the list stays empty.
					if(isTransmissionLost == false)
					{
						scrollingTextList.Add(new ScrollingText(480f,"Transmissions lost...",
							240.0f, -192f, 75f, Time.timeSinceLevelLoad, 16, new Color(1f, 1f, 1f, 1f)));
						isTransmissionLost = true;
					}
				}
			}
		}

		// The cursor sits beside the Start or the Quit entry, which differ by 51 pixels
		// vertically.
		switch(currentMenuSelection)
		{
		case MainMenuSelection.Start:
			GUI.DrawTexture(new Rect(Screen.width/2f-128, Screen.height/2f - 26, 64, 64), menuStartTexture, ScaleMode.StretchToFill);
			break;
		case MainMenuSelection.Quit:
			GUI.DrawTexture(new Rect(Screen.width/2f-128, Screen.height/2f + 25, 64, 64), menuQuitTexture, ScaleMode.StretchToFill);
			break;
		}
		
		
		// Drawn last so the logo lies over the cursor and scrolling text.
		GUI.DrawTexture(new Rect(Screen.width/2f-208, Screen.height/2f-208, 512, 512), logoTexture, ScaleMode.StretchToFill);
	}
	
	public void setMainMenuSelection(MainMenuSelection mms)
	{
		currentMenuSelection = mms;
		// Needs an audio component on this object to play the blip.
		gameObject.audio.PlayOneShot(mainMenuBlip);
	}
}
