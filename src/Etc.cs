/*
 * Handles three kinds of server message: event notifications, notice pages and promotion code
 * results. OnEvent dispatches inline instead of through OnPacket overloads. Notifications are
 * switched on eventtype. Ranking, attendance and login rewards resend ListMessageboxReq, and
 * attendance also updates the attend book. A banner is added only if its text is new, and mission
 * kinds need nothing here. A notice response replaces the notice bag, and a successful promotion
 * code shows a message and refreshes the message box.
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
            public class Etc : MonoSingletonUndyingPassive<Etc>, EventManager.IHandler
            {
                public Etc() { }

                //--------------------------------------------------
                // intialize
                //--------------------------------------------------
                void Start()
                {
                    NotifyEventRes.Register(this);
                    NoticePageRes.Register(this);
                    UsePromotionCodeRes.Register(this);
                }

                void OnDestroy()
                {
                    NotifyEventRes.Unregister(this);
                    NoticePageRes.Unregister(this);
                    UsePromotionCodeRes.Unregister(this);
                }

                //--------------------------------------------------
                // handler
                //--------------------------------------------------
                public void OnEvent(IEvent iEvent)
                {

                    // NotifyEventRes is acted on without checking errorcode.
                    if (iEvent is NotifyEventRes)
                    {
                        NotifyEventRes packet = iEvent as NotifyEventRes;

                        // eventtype is an int cast to the enum, so any value without a matching
                        // case reaches default and is logged.
                        switch ((Define.NotifyEventType)packet.eventtype)
                        {
                            // These mission notifications take no action in this handler.
                            case Define.NotifyEventType.DailyMission:
                            case Define.NotifyEventType.MainMission:
                            case Define.NotifyEventType.UpdateMainMission:
                                break;

                            case Define.NotifyEventType.RankingReward:
                                Proxy.Send(ListMessageboxReq.Instance());
                                break;

                            case Define.NotifyEventType.AttendenceChain:
                                Proxy.Send(ListMessageboxReq.Instance());
                                // The attend book receives the raw notification after the message
                                // box request has been sent.
                                Content.Instance.MyAccount.Inst.AttendBook.Check(packet);
                                break;

                            case Define.NotifyEventType.LoginReward:
                                Proxy.Send(ListMessageboxReq.Instance());
                                break;

                            case Define.NotifyEventType.Banner:
                                // The banner text serves as the identity check, so a repeated
                                // notification with the same text adds nothing and sends no
                                // notification.
                                if (false == Bag.Banner.Inst.IsExist(packet.text))
                                {
                                    Content.Instance.Banner banner = new Content.Instance.Banner(packet, true);
                                    Bag.Banner.Inst.SetRemoteBanner(banner);

                                    // This passes the banner bag as the changed content.
                                    Proxy.NotifyContentChanged(Define.Contents.Banner, Bag.Banner.Inst, packet);
                                }
                                break;

                            default:
                                Dev.Log.Error("[DC] Unknown event type of NotifyEventRes : " + packet.eventtype);
                                break;
                        }
                    }
                    else if (iEvent is NoticePageRes)
                    {
                        // Notice pages are not checked for errorcode. A null array leaves the
                        // bag as it was.
                        Bag.Notice noticeBag = Bag.Notice.Inst;
                        NoticePageRes res = iEvent as NoticePageRes;
                        if (null == res.noticearray) return;
                        // The old notices are cleared only once a non-null array is known. Unlike
                        // the other handlers, no content-changed notification is sent for notices.
                        noticeBag.Clear();

                        foreach (var notice in res.noticearray)
                        {
                            Content.Instance.Notice notcInst = new Content.Instance.Notice(notice);
                            noticeBag.Add(notcInst);
                        }
                    }
                    else if (iEvent is UsePromotionCodeRes)
                    {
                        UsePromotionCodeRes res = iEvent as UsePromotionCodeRes;
                        // A nonzero errorcode shows nothing and sends nothing from here.
                        if (0 == res.errorcode)
                        {
                            string isuecode = res.msgstr;
                            // An empty or null msgstr is replaced with a default thank-you text
                            // before display.
                            if (string.IsNullOrEmpty(isuecode)) isuecode = "Thank! Enjoy fun.";

                            MessageBox.Open("DC Mobile", isuecode, MessageBox.Type.Message);

                            // The message box list is requested after the dialog is opened.
                            Proxy.Send(ListMessageboxReq.Instance());
                        }
                    }
                }
            }
        }
    }
}
