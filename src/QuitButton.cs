/*
 * Quits the application when clicked; on hover, marks Quit as selected on masterObject's MainMenu
 * and draws an arrow while the cursor stays over it.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
		public GameObject masterObject;
		public Texture menuArrowTexture;
		private bool isCursorActive;
	
		public void OnMouseDown ()
		{
				triggerClickAction ();
		}
	
		public void triggerClickAction ()
		{
				Application.Quit ();
		}
	
		public void OnMouseEnter ()
		{
				isCursorActive = true;
				MainMenu m = masterObject.GetComponent<MainMenu> ();
				m.setMainMenuSelection (MainMenu.MainMenuSelection.Quit);
		}
	
		public void OnMouseExit ()
		{
				isCursorActive = false;
		}
	
		public void OnGUI ()
		{
				if (isCursorActive) {
						GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (1, 1, 1));
						// Places the 64-pixel arrow 128 pixels left of screen centre and 25 below
						// it.
						GUI.DrawTexture (new Rect ((Screen.width / 2f) - 128, (Screen.height / 2f) + 25, 64, 64), menuArrowTexture, ScaleMode.StretchToFill, true, 0);
				}
		}
}
