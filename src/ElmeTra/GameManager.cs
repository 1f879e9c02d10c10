using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro; 

namespace ElmeTra{
	public class GameManager : MonoBehaviour {

		[SerializeField]
		private string defaultText = "Choose the mode you would like to use from the below buttons and double click or press enter to select:";
		
		[SerializeField]
		private string mobileText = "Choose the mode you would like to use from the below buttons and double tap to select:";
		
		public string[] sceneNames;

		[SerializeField]
		private AppSettings appSettings;

		[SerializeField]
		private TextMeshProUGUI textComponent; 

		private void Awake(){
			// if not on a mobile platform, show the default text and hide the AR button
			if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
				
				textComponent.text = defaultText;

				// hide the AR button
				GameObject.Find("AR Mode Button").SetActive(false);
			}
			else {
				// otherwise show the mobile only text
				textComponent.text = mobileText;
			}
		}

		public void LoadScene(int index){

			// Out-of-range indices are ignored, leaving the mode and scene unchanged.
			if (index < 0 || index >= sceneNames.Length){
				return;
			}

			// Button indices double as AppMode values, so sceneNames must stay in the same order
			// as the enum.
			appSettings.appMode = (AppSettings.AppMode) index;

			Debug.Log("sceneName to load: " + sceneNames[index]);

			SceneManager.LoadScene(sceneNames[index]);
		}

	}
}
