/*
 * Fills three profile buttons with save data at Start and turns button presses into
 * EventsManager.OnChooseProfile calls with the slot number.
 */
using UnityEngine;

public class ProfileController : SingletonMonoBehaviour<ProfileController> {
	
	public GameObject[] btnProfile;
	
	void Start ()
	{		
		InitializeProfiles();
	}
	
	public void InitializeProfiles()
	{		
	    // The three slots are fixed, so btnProfile needs at least three entries, each with a
	    // Profile component.
	    for (int i = 0; i < 3; i++) {
			btnProfile[i].GetComponent<Profile>().id = i;
			
			// The returned data is read with the keys "chapter", "money", "diamond" and "star".
			var loadingData = SingletonMonoBehaviour<GameData>.Instance.GetDataForSaveScreen(i);
			btnProfile[i].GetComponent<Profile>().chapter = loadingData["chapter"];
			btnProfile[i].GetComponent<Profile>().money = loadingData["money"];
			btnProfile[i].GetComponent<Profile>().diamond = loadingData["diamond"];
			btnProfile[i].GetComponent<Profile>().star = loadingData["star"];
		    btnProfile[i].GetComponent<Profile>().SetText();
	    }
	}
	
	/// <summary>
	/// The handler name fixes the slot it reports, here slot 0.
	/// </summary>
	void OnProfile0()
    {
		EventsManager.OnChooseProfile(0);
    }
	
	void OnProfile1()
    {
		EventsManager.OnChooseProfile(1);
    }
	
	void OnProfile2()
    {
		EventsManager.OnChooseProfile(2);
    }

}
