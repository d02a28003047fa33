/*
 * Applies a gacha result to the local vehicle and item bags and charges its cost. For gachatype 0
 * or 1 a single reward is added: the first car when newcar is non-empty, otherwise the first item.
 * For gachatype 10 every returned car and item is added. Each bag that changed is announced, then
 * a fixed price per type is deducted and the account change is announced. Any other gachatype adds
 * nothing and charges nothing, but still sends the account notification.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;
using RALNEZO.Content.Instance;
using Bag = RALNEZO.Content.Instance.Bag;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
    namespace Network
    {
        namespace Receiver
        {

            public class Gacha : MonoSingletonUndyingPassive<Gacha>, EventManager.IHandler
            {
                public Gacha() { }
                //--------------------------------------------------
                // intialize
                //--------------------------------------------------
                void Start()
                {
                    GachaCarRes.Register(this);
                }

                void OnDestroy()
                {
                    GachaCarRes.Unregister(this);
                }

                //--------------------------------------------------
                // handler
                //--------------------------------------------------
                public void OnEvent(IEvent iEvent)
                {
                    if(iEvent is GachaCarRes)
                    {
                        OnPacket(iEvent as GachaCarRes);
                    }
                }

                void OnPacket(GachaCarRes packet)
                {
                    // A failed draw changes neither the bags nor the stock.
                    if(0 != packet.errorcode)
                    {
                        return;
                    }

                    Bag.Item items = Bag.Item.Inst;
                    Bag.Vehicle vehicles = Bag.Vehicle.Inst;

                    if(0 == packet.gachatype)
                    {
                        // For a single draw, a car takes precedence. When there is no car, newitem
                        // must hold at least one entry.
                        if(0 != packet.newcar.Count)
                        {
                            var car = new Content.Instance.Vehicle(packet.newcar[0]);
                            vehicles.Add(car);

                            Proxy.NotifyContentChanged(Define.Contents.VehicleList, vehicles, packet);
                        }
                        else
                        {
                            items.Add(new Content.Instance.Item(packet.newitem[0]));
                            Proxy.NotifyContentChanged(Define.Contents.ItemList, items, packet);
                        }
                    }
                    else if(1 == packet.gachatype)
                    {
                        // Type 1 adds rewards the same way as type 0 and differs only in the cost
                        // charged below.
                        if(0 != packet.newcar.Count)
                        {
                            var car = new Content.Instance.Vehicle(packet.newcar[0]);
                            vehicles.Add(car);

                            Proxy.NotifyContentChanged(Define.Contents.VehicleList, vehicles, packet);
                        }
                        else
                        {
                            items.Add(new Content.Instance.Item(packet.newitem[0]));
                            Proxy.NotifyContentChanged(Define.Contents.ItemList, items, packet);
                        }
                    }
                    else if(10 == packet.gachatype)
                    {
                        // For a multi-draw, every car and item is added before any notification.
                        // Only the bags that actually received entries are announced.
                        foreach(GachaCarRes.Newcar newcars in packet.newcar)
                        {
                            var car = new Content.Instance.Vehicle(newcars);
                            vehicles.Add(car);
                        }

                        foreach(GachaCarRes.Newitem newitems in packet.newitem)
                        {
                            items.Add(new Content.Instance.Item(newitems));
                        }


                        if(0 != packet.newcar.Count)
                        {
                            Proxy.NotifyContentChanged(Define.Contents.VehicleList, vehicles, packet);
                        }

                        if(0 != packet.newitem.Count)
                        {
                            Proxy.NotifyContentChanged(Define.Contents.ItemList, items, packet);
                        }
                    }

                    // The cost is deducted locally from constants, not read from the response:
                    // type 0 costs 10 mito, type 1 costs 5 cash and type 10 costs 50 cash.
                    var stock = MyAccount.Inst.stock;
                    if(0 == packet.gachatype)
                    {
                        stock.mito -= 10;
                    }
                    else if(1 == packet.gachatype)
                    {
                        stock.cash -= 5;
                    }
                    else if(10 == packet.gachatype)
                    {
                        stock.cash -= 50;
                    }
                    MyAccount.Inst.stock = stock;
                    // This runs for every successful response, including a gachatype that matched
                    // none of the branches.
                    Proxy.NotifyContentChanged(Define.Contents.MyAccount, MyAccount.Inst, packet);
                }
            }

        }
    }
}
