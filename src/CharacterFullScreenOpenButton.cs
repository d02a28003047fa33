/*
 * Keeps the character from the latest ability-bar update whose content is Character. On click, it
 * sends a full-screen CharacterPanelOpen event carrying that character. It registers for those
 * updates in Awake and unregisters in OnDestroy.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
public class CharacterFullScreenOpenButton : MonoBehaviour, EventManager.IHandler {

	RALNEZO.Content.Flyweight.Character	characterFly;

	void Awake() {
		UpdateAbilityBar.Register( this );
	}
	void OnDestroy() {
		UpdateAbilityBar.Unregister( this );
	}
	
	public void OnEvent( IEvent iEvent ) {
		System.Type eventType = iEvent.GetType();
		if( typeof(UpdateAbilityBar)==eventType ){
			UpdateAbilityBar evt = iEvent as UpdateAbilityBar;
			if( evt.contents == Define.Contents.Character ){
				characterFly = RALNEZO.Content.Flyweight.Character.Extract(evt.iContent);
			}
		}
	}

	public void OnClick() {
		// Clicks that come before any character update do nothing.
		if( characterFly == null )
			return;

		FullScreenEvent fsEvent = FullScreenEvent.Instance();
		
		fsEvent.action        = Define.FullScreenAction.CharacterPanelOpen;
		fsEvent.characterFly  = characterFly;		
		fsEvent.Execute();
	}
}
}
