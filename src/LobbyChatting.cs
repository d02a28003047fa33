/*
 * Shows lobby chat in a text list and sends the player's typed lines. On awake it registers for
 * LobbyChattingEvent and raises an InLobby action. Add events append one line, and Init events
 * append a batch of lines. On submit it strips symbols and blocks any text containing a filtered
 * word with a message box. Otherwise it sends a ChatReq with the player's nickname and clears the
 * input.
 */
using System;
using UnityEngine;

namespace RALNEZO {
public class LobbyChatting : MonoBehaviour, EventManager.IHandler {
    public UITextList textList;
    public UIInput input;

    public LobbyChatting() {
        // Default Constructor
    }

#region MonoBehaviour functions
    void Awake() {
        LobbyChattingEvent.Register(this);

        LobbyChattingEvent e = LobbyChattingEvent.Instance();
        e.action = Define.ChatAction.InLobby;
        // Registering before raising InLobby means this handler is already subscribed when that
        // event executes.
        e.Execute();
    }
    void OnDestroy() {
        LobbyChattingEvent.Unregister(this);
    }
    void Start() {
        Evaluation.ASSERT(textList);
        Evaluation.ASSERT(input);
        input.label.maxLineCount = 1;
    }
#endregion

#region Implements EventManager.IHandler
    public void OnEvent(IEvent iEvent) {
        if (iEvent is LobbyChattingEvent) {
            LobbyChattingEvent e = iEvent as LobbyChattingEvent;
            
            switch (e.action) {
            case Define.ChatAction.Add:
                textList.Add(e.chatText);
                break;

            case Define.ChatAction.Init:
                // Init appends to what is already listed; it does not clear the list first.
                for (int i = 0; i < e.textList.Count; ++i) {
                    textList.Add(e.textList[i]);
                }
                break;
            }
        }
    }
#endregion


    public void OnSubmit() {
        if (textList != null) {
            String text = NGUIText.StripSymbols(input.value);
            
            // A non-null result is the filtered word, which is quoted back to the player, and the
            // whole message is discarded.
            String result = RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.SlangFilterPool>.INST.GetBadword(text);
            
            if (result != null) {
                MessageBox.Open("DC_Mobile", "Cannot use \"" + result + "\".", MessageBox.Type.Message);
                return;                
            }
            
            RALNEZO.Content.Instance.MyAccount acc = RALNEZO.Content.Instance.MyAccount.Inst;

            // Text that is empty after stripping sends nothing and leaves the input untouched.
            if (!String.IsNullOrEmpty(text)) {
                ChatReq req = ChatReq.Instance();
                req.chattext  = text;
                req.chattype  = 0;
                req.nickname = acc.stock.nickName;
                RALNEZO.Network.Proxy.Send(req);

                input.value = String.Empty;
                // After a send the input is cleared and deselected, and the scroll bar is set to
                // 1.
                input.isSelected = false;

                textList.scrollBar.value = 1;
            }
        }
    }
} // end of class LobbyChatting
} // end of namespace DC
