/*
 * One language option: it shows its check mark only while its language is the current localization
 * and sets that language when pressed. It refreshes on every OnLocationEdit event, so all panels
 * update together.
 */
using UnityEngine;
using Telravo;

namespace Forestry
{
		public class LanguageCheckPanel : MonoBehaviour
		{
				public GameObject check;
				public SystemLanguage language;
		
				void Start ()
				{
						Prepare ();
						Singleton<GlobalEventManager>.Instance.AddListener<OnLocationEdit> (OnLocationEditHandler, gameObject);
				}
				
				private void OnLocationEditHandler (OnLocationEdit e)
				{
						Prepare ();
				}
		
				void Prepare ()
				{
						check.SetActive (LocalizationManager.location == language);
				}
				
				public void SetLocationButton ()
				{
						LocalizationManager.location = language;
						Singleton<GlobalEventManager>.Instance.QueueEvent (new OnLocationEdit(language));
				}
		
				void OnDisable ()
				{
						Singleton<GlobalEventManager>.Instance.RemoveListener<OnLocationEdit> (gameObject);
				}
		}
}
