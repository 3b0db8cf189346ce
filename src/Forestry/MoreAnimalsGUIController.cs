/*
 * Purchase dialog for the full game: it shows the buy buttons and price, or a success panel once
 * the full game is owned. It refreshes when an OnUpdate event arrives, which also clears the
 * full-screen waiter.
 */
using UnityEngine;
using UnityEngine.UI;
using Telravo;

namespace Forestry
{
		public class MoreAnimalsGUIController : DialogWindowsController
		{
				public GameObject buttons, success;
		
				public GameObject restoreButton;
		
				public Text price;
		
				protected override void Start ()
				{	
						// Restore is shown only where StoreListener restores: iOS and macOS.
						restoreButton.SetActive (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer);
			
						base.Start ();
			
						Singleton<GameEventManager>.Instance.AddListener<OnUpdate> (OnUpdateHandler, gameObject);
			
						UpdateGUI ();
				}
		
				private void OnUpdateHandler (OnUpdate e)
				{
						Singleton<GuiManager>.Instance.DeleteWaiterFullScreen ();
			
						UpdateGUI ();
				}
		
				public void UpdateGUI ()
				{
						if (Singleton<GameManager>.Instance.IsFullGame ()) {
								buttons.SetActive (false);
								success.SetActive (true);
						} else {
								buttons.SetActive (true);
								success.SetActive (false);
								
								string priceString = Singleton<GameManager>.Instance.GetPriceAndCurrency ();		
				
								// An empty price is treated as no store connection: the
								// no-internet dialog opens and this dialog hides.
								if (string.IsNullOrEmpty (priceString)) {
										price.text = string.Empty;
										Singleton<GuiManager>.Instance.GetModalNoInternet ();
										BackButton ();
								} else {
										price.text = priceString;
								}
						}
			
		
				}
		
				public void BuyAnimals ()
				{
						Singleton<GameManager>.Instance.BuyFullGame ();	
				}
		
				public void RestorePurchased ()
				{			
						Singleton<GameManager>.Instance.RestoreTransaction ();
				}
		
				/// <summary>
				/// Event with no data; its arrival alone triggers the refresh.
				/// </summary>
				public class OnUpdate : System.EventArgs
				{
						public OnUpdate ()
						{
						}
				}
		}
}
