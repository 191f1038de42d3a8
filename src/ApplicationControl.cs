/*
 * On quit, counts a run still in progress as a death, then wipes every stored preference except
 * the death and victory counts.
 */
using UnityEngine;

public class ApplicationControl : MonoBehaviour
{
	void OnApplicationQuit()
	{
		DungeonGenerator dg = GameObject.Find("_MasterObject").GetComponent<DungeonGenerator>();
		
		if (dg != null && dg.gameInProgress == true) {
			int currentDeaths = PlayerPrefs.GetInt("deaths", 0);
			currentDeaths++;
			PlayerPrefs.SetInt("deaths", currentDeaths);
		}
		
		persistSaveData();
	}


	public static void persistSaveData() {
		//only the victory count and the death count are saved.		
		int currentDeaths = PlayerPrefs.GetInt("deaths", 0);
		int currentVictories = PlayerPrefs.GetInt("victories", 0);
		
		// DeleteAll also removes keys such as level, so both counts must be read before it runs.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("deaths", currentDeaths);
		PlayerPrefs.SetInt("victories", currentVictories);			
	}
}
