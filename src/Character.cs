/*
 * Applies the character list, character selection and character purchase responses to
 * Bag.Character and MyAccount. Start registers for three response types, OnDestroy unregisters
 * them, and OnEvent sends each one to a matching OnPacket overload by runtime type. Each handler
 * ignores a response with a nonzero errorcode. Changes are announced through
 * Proxy.NotifyContentChanged, and a selection also tells GPManager about the character change.
 */
using System;
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;
using RALNEZO.Content.Instance;
using Bag = RALNEZO.Content.Instance.Bag;
using RALNEZO.Content.Flyweight;
using Newtonsoft.Json.Linq;

namespace RALNEZO
{
    namespace Network
    {
        namespace Receiver
        {
            public class Character : MonoSingletonUndyingPassive<Character>, EventManager.IHandler
            {
                public Character() { }
                //--------------------------------------------------
                // intialize
                //--------------------------------------------------
                void Start()
                {
                    ListCharacterRes.Register(this);
                    SelectCharacterRes.Register(this);
                    BuyCharacterRes.Register(this);
                }

                void OnDestroy()
                {
                    ListCharacterRes.Unregister(this);
                    SelectCharacterRes.Unregister(this);
                    BuyCharacterRes.Unregister(this);
                }

                //--------------------------------------------------
                // handler
                //--------------------------------------------------
                public void OnEvent(IEvent iEvent)
                {
                    if(iEvent is ListCharacterRes)
                    {
                        OnPacket(iEvent as ListCharacterRes);
                    }
                    else if(iEvent is SelectCharacterRes)
                    {
                        OnPacket(iEvent as SelectCharacterRes);
                    }
                    else if(iEvent is BuyCharacterRes)
                    {
                        OnPacket(iEvent as BuyCharacterRes);
                    }
                }

                void OnPacket(ListCharacterRes packet)
                {
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    // The bag is cleared and refilled, so any character missing from this response
                    // is dropped from the local list.
                    Bag.Character charBag = Bag.Character.Inst;
                    charBag.Clear();
                    foreach(ListCharacterRes.Character character in packet.character)
                    {
                        charBag.Add(new RALNEZO.Content.Instance.Character(character));
                    }

                    // The notification carries the whole bag, whereas a purchase below carries
                    // only the new character.
                    Proxy.NotifyContentChanged(Define.Contents.CharacterList, charBag, packet);
                }

                void OnPacket(SelectCharacterRes packet)
                {
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    // The selected ID must already be in the bag from an earlier list or purchase.
                    // The response's level and exp are written onto that instance before it
                    // becomes the main character.
                    Content.Instance.Character character = Bag.Character.Inst.Get(packet.id);
                    if(null != character)
                    {
                        RALNEZO.Content.Instance.Character.Stock cStock = character.stock;
                        // The stock is read, changed and written back; packet.level is cast to
                        // int.
                        cStock.level = (int)packet.level;
                        cStock.totalExp = packet.exp;
                        character.stock = cStock;

                        MyAccount.Inst.character = character;
                        Proxy.NotifyContentChanged(RALNEZO.Define.Contents.MainCharacter, character, packet);

                        GPManager.OnCharacterChange();
                    }
                    else
                    {
                        // When the ID is not in the bag, only a localized message with the ID
                        // appended in brackets is shown, and no state changes.
                        Content.Instance.Localize errorMsg = Content.Flyweight.Localize.POOL.Create("you_dont_have_a_Character");
                        MessageBox.Open("DC_Mobile", string.Format("{0} [{1}]", errorMsg.ToString(), packet.id),MessageBox.Type.Message);
                    }
                }

                void OnPacket(BuyCharacterRes packet)
                {
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    string charID = packet.id;
                    Content.Flyweight.Character charDefault = null;
                    // If the ID is not in the flyweight character pool, nothing happens: nothing
                    // is charged and no character is added.
                    if(Content.Flyweight.Character.POOL.Get(charID, out charDefault))
                    {
                        // 첫 캐릭터는 무료의 의미임.
                        bool buyFreeToBegin = (charDefault.Firstfree && (0 == Bag.Character.Inst.Count));

                        // The bag count is read before the Add below. A Firstfree character is
                        // therefore free only while the bag is empty; in any other case PriceCash
                        // is deducted from cash.
                        if(false == buyFreeToBegin)
                        {
                            MyAccount.Stock stock = MyAccount.Inst.stock;
                            stock.cash -= charDefault.PriceCash;
                            MyAccount.Inst.stock = stock;
                            Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);
                        }

                        // The new instance is built directly from the purchase response. It is
                        // added to the bag and announced on its own as the changed content.
                        Content.Instance.Character charInstace = new RALNEZO.Content.Instance.Character(packet);
                        Bag.Character.Inst.Add(charInstace);
                        Proxy.NotifyContentChanged(Define.Contents.CharacterList, charInstace, packet);
                    }
                }

            }
        }
    }
}
