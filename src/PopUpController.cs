/*
 * Fills a three-button popup from notification events. Each dictionary key becomes a button label,
 * and its value becomes the command that button later sends through
 * EventsManager.OnNotificationAction. One entry uses the middle button, two entries use the outer
 * buttons, and three use all three in order. Start sets each tk2dButton's view camera to the UI
 * camera in the RCGame and RCDishes scenes and to the main camera elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopUpController : MonoBehaviour
{
	public GameObject popupText;
	public GameObject[] buttons;
	public string[] buttonCommands;
	
	void OnEnable()
	{
		EventsManager.onNotificationE+=OnNotification;
	}
	
	void OnDisable()
	{
		EventsManager.onNotificationE-=OnNotification;	
	}
	
	void Awake()
	{
		// Commands are indexed by button position 0 to 2, which matches OnButton0Press through
		// OnButton2Press.
		buttonCommands = new string[3];
	}
	
	void Start ()
	{
		for(int i=0; i<buttons.Length; i++)
		{
			if(Application.loadedLevelName == "RCGame" || Application.loadedLevelName == "RCDishes")
			{
				Camera uiCamera = GameObject.FindGameObjectWithTag("UICamera").camera;
				buttons[i].GetComponent<tk2dButton>().viewCamera = uiCamera;
				}
			else
			{
				Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
				buttons[i].GetComponent<tk2dButton>().viewCamera = mainCamera;
				}
		}
	}
	
	void OnNotification(string text, Dictionary<string, string> notifParams)
	{
		// An entry count other than 1, 2 or 3 updates only the text, leaving the buttons and
		// commands as the last notification set them.
		popupText.GetComponent<tk2dTextMesh>().text = text;
		popupText.GetComponent<tk2dTextMesh>().Commit();
		// With one entry only the middle button, index 1, shows. Each branch turns its own buttons
		// back on, since an earlier notification may have hidden them.
		if(notifParams.Count==1)
		{
			buttons[0].SetActiveRecursively(false);
			buttons[2].SetActiveRecursively(false);
			buttons[1].SetActiveRecursively(true);
			foreach(string notifText in notifParams.Keys)
			{
				buttons[1].GetComponentInChildren<tk2dTextMesh>().text = notifText;
				buttons[1].GetComponentInChildren<tk2dTextMesh>().Commit();
				buttonCommands[1] = notifParams[notifText];
			}
		}
		else if(notifParams.Count==2)
		{
			buttons[1].SetActiveRecursively(false);
			buttons[0].SetActiveRecursively(true);
			buttons[2].SetActiveRecursively(true);
			int i=0;
			// Labels follow the dictionary's enumeration order: the first key goes to button 0 and
			// the second to button 2.
			foreach(string notifText in notifParams.Keys)
			{
				if(i == 0)
				{
					buttons[0].GetComponentInChildren<tk2dTextMesh>().text = notifText;
					buttons[0].GetComponentInChildren<tk2dTextMesh>().Commit();
					buttonCommands[0] = notifParams[notifText];
				}
				else if(i == 1)
				{
					buttons[2].GetComponentInChildren<tk2dTextMesh>().text = notifText;
					buttons[2].GetComponentInChildren<tk2dTextMesh>().Commit();
					buttonCommands[2] = notifParams[notifText];
				}
				i++;
			}
		}
		else if(notifParams.Count==3)
		{
			int i = 0;
			// The fresh array has length 3, the same as the button count, so the indexes still
			// match the press handlers.
			buttonCommands = new string[notifParams.Count];
			foreach(string notifText in notifParams.Keys)
			{
				buttons[i].SetActiveRecursively(true);
				buttons[i].GetComponentInChildren<tk2dTextMesh>().text = notifText;
				buttons[i].GetComponentInChildren<tk2dTextMesh>().Commit();
				buttonCommands[i] = notifParams[notifText];
				
				i++;
			}
		}
	}
	
	void OnButton0Press()
	{
		AudioController.Play("button_select");
		// Each press sends the command stored at its own index by the latest notification.
		EventsManager.OnNotificationAction(buttonCommands[0]);
	}
	
	void OnButton1Press()
	{
		AudioController.Play("button_select");
		EventsManager.OnNotificationAction(buttonCommands[1]);
	}
	
	void OnButton2Press()
	{
		AudioController.Play("button_select");
		EventsManager.OnNotificationAction(buttonCommands[2]);
	}
}
