/*
 * Plays this object's rotation tween whenever a chat response arrives with error code 0, ignoring
 * further responses while it is playing. isPlaying is cleared only by OnTweenFinished. If that is
 * not set as the tween's finish callback, the alert plays just once.
 */
using UnityEngine;

namespace RALNEZO {
public class ShowFreshChat : MonoBehaviour, EventManager.IHandler {
    TweenRotation tween;
    bool isPlaying;

    public ShowFreshChat() {
        // Default Constructor
    }

#region MonoBehaviour functions
	void Start () {
        tween = gameObject.GetComponent<TweenRotation>();
        Evaluation.ASSERT(tween);

        ChatRes.Register(this);
    }
    void OnDestroy() {
        ChatRes.Unregister(this);
    }
#endregion
#region Implements EventManager.IHandler
    public void OnEvent(IEvent iEvent) {
        if (iEvent is ChatRes) {
            ChatRes e = (iEvent as ChatRes);
            if (0 == e.errorcode) {
                Alarm();
            }
        }
    }
#endregion
#region Functions
    public void OnTweenFinished() {
        if (null == tween) {
            return;
        }
        isPlaying = false;
    }
    void Alarm() {
        if (null == tween) {
            return;
        }
        if (isPlaying) {
            return;
        }
        isPlaying = true;
        // Resetting first restarts the rotation from its starting pose on every alert.
        tween.ResetToBeginning();
        tween.PlayForward();
    }
#endregion
}
} // end of namespace
