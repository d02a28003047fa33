/*
 * Shows the fuel warning object only while FuelChanged reports a warning, starting hidden, and
 * destroys the object on GameOver.
 */
using UnityEngine;

namespace RALNEZO
{
public class UIFuelWarningScreen : MonoBehaviour, EventManager.IHandler
{
	private bool isWarning = false;
	
	void Awake()
	{
		FuelChanged.Register(this);
		GameOver.Register(this);
		gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		FuelChanged.Unregister(this);
		GameOver.Unregister(this);
	}
	    
    public void OnEvent(IEvent iEvent)
    {
		if(iEvent as FuelChanged != null)
		{
			FuelChanged fc = iEvent as FuelChanged;
			// Repeated events with the same flag are ignored, so SetActive runs only when the
			// warning actually turns on or off.
			if(fc.warning == isWarning) return;
			
			isWarning = fc.warning;
			gameObject.SetActive(isWarning);
		}
		else if(iEvent as GameOver != null)
		{
			MonoBehaviour.Destroy(gameObject);
		}
    }
}
}
