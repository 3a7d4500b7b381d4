/*
 * Parses the XML text asset in Awake into a list of scenes, where each scene is a list of dialogs
 * and each dialog is a tag-to-text dictionary. Other scripts read the result from dialogData by
 * chapter index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

public class LoadXmlData : SingletonMonoBehaviour<LoadXmlData> {
	public TextAsset GameAsset;
	public List<List<Dictionary<string,string>>> dialogData;

	// Use this for initialization
	void Awake () {
		GetDialog();
	}

	public void GetDialog() {
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, the parser does not fetch external resources such as DTDs or entities.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml (GameAsset.text);
		XmlNodeList sceneList = xmlDoc.GetElementsByTagName ("scene");
		List<List<Dictionary<string,string>>> output = new List<List<Dictionary<string, string>>>(); // the final list that will be passed
				
		foreach(XmlNode sceneNode in sceneList) {
			XmlNodeList dialogList = sceneNode.ChildNodes;
			List<Dictionary<string, string>> dictList = new List<Dictionary<string, string>>(); // list of dialogues
			foreach (XmlNode dialogNode in dialogList) {
				XmlNodeList childList = dialogNode.ChildNodes;	
				Dictionary<string, string> dict = new Dictionary<string, string>(); // particular dialogue
				foreach(XmlNode tagNode in childList){
					// set proper value
					switch (tagNode.Name) {
					case "bg":
						dict.Add("bg", tagNode.InnerText);
						break;
					case "char1":
						dict.Add("char1", tagNode.InnerText);
						break;
					case "emo1":
						dict.Add("emo1", tagNode.InnerText);
						break;
					case "char2":
						dict.Add("char2", tagNode.InnerText);
						break;
					case "emo2":
						dict.Add("emo2", tagNode.InnerText);
						break;
					case "pos":
						dict.Add("pos", tagNode.InnerText);
						break;
					case "text":
						dict.Add("text", tagNode.InnerText);
						break;
					}
				}
				// Every child of a scene is treated as a dialog and must contain a bg tag, or this
				// lookup throws. Tags outside the seven listed are ignored, and a repeated tag
				// makes Add throw.
				Debug.Log (dict["bg"]);
				dictList.Add(dict);
			}
			output.Add(dictList);
		}
		dialogData = output;
	}
}
