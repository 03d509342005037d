/*
 * Shows its info text through the Manager for two seconds whenever DoAction is called.
 */
using UnityEngine;

[System.Serializable]
public class InfoPanel : MonoBehaviour {

	public string info = "Information text";
		
	public void DoAction () {
		Manager.instance.ShowInfo(info, 2);
	}
}
