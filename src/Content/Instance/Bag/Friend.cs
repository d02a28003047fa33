/*
 * Tracks other accounts in three groups keyed by GID: mutual friends, requests this account sent,
 * and requests it received. Add routes an account by stock.state 1, 2 or 3, and ChangeToFriend
 * moves an account into the mutual group and sets its state to 1. Capacity counts only mutual
 * friends plus sent requests, so with Capacity 50, 30 friends and 25 sent requests, EmptySpace
 * clamps -5 up to 0; received requests appear only in TotalCount. Enumeration yields mutual
 * friends first, then received requests, then sent ones, and mutating calls update the dirty time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Instance = global::RALNEZO.Content.Instance;

namespace RALNEZO.Content.Instance.Bag
{
    public class Friend : IInstance
    {
        public static Friend Inst;

        /// <summary>
        /// 최대 친구수.
        /// </summary>
        public int Capacity { get; set; }

        /// <summary>
        /// 친구를 추가할 수 있는 공간
        /// </summary>
        public int EmptySpace { get { return Mathf.Max(0, this.Capacity - (this.boths.Count + this.sendreqs.Count)); } }

        /// <summary>
        /// 대기중과 완료됨을 포함한 모든 수.
        /// </summary>
        public int FriendCount { get { return this.boths.Count + this.sendreqs.Count; } }

        /// <summary>
        /// 대기중 내지는 요청중을 포함해서 아~무튼 전부 합한다. 
        /// </summary>
        public int TotalCount { get { return this.boths.Count + this.sendreqs.Count + this.recvreqs.Count; } }

        /// <summary>
        /// 친구는 서로 친구일 때를 말한다. 
        /// </summary>
        private Dictionary<long, OtherAccount> boths = new Dictionary<long, OtherAccount>();

        /// <summary>
        /// 내가 친구 요청을 보냈을 때는 상태가 요청중이다. 
        /// </summary>
        private Dictionary<long, OtherAccount> sendreqs = new Dictionary<long, OtherAccount>();

        /// <summary>
        /// 타인이 내게 친구 요청을 보냈을 때에는 <마이페이지-친구-받은 요청>에서 수락/거절을 선택하는데,
        /// 이 수락/거절을 선택하기 전까지는, 내 입장에서는 상태가 대기중이 된다. 
        /// </summary>
        private Dictionary<long, OtherAccount> recvreqs = new Dictionary<long, OtherAccount>();

        public float UpdateIntervalSec = 300.0f;

        public Friend()
        {
            Inst = this;
        }

        public void Clear()
        {
            if (this.boths.Count != 0)
                this.boths.Clear();

            if (this.sendreqs.Count != 0)
                this.sendreqs.Clear();

            if (this.recvreqs.Count != 0)
                this.recvreqs.Clear();

            Dirty();
        }

        /// <summary>
        /// A state other than 1, 2 or 3 is not stored but still marks the bag dirty. A GID already
        /// present in the chosen group makes Dictionary.Add throw.
        /// </summary>
        public void Add(OtherAccount item)
        {
            if (item.stock.state == 1)
            {
                this.boths.Add(item.stock.GID, item);
            }
            else if (item.stock.state == 2)
            {
                this.sendreqs.Add(item.stock.GID, item);
            }
            else if (item.stock.state == 3)
            {
                this.recvreqs.Add(item.stock.GID, item);
            }

            Dirty();
        }

        /// <summary>
        /// A userNo of 0 means no account. Groups are searched mutual, sent, then received; the
        /// first hit wins and a miss returns null.
        /// </summary>
        public OtherAccount Get(long userNo)
        {
            if (userNo == 0)
                return null;

            OtherAccount item = null;
            // The empty branches only end the chain once TryGetValue has filled in item.
            if (this.boths.TryGetValue(userNo, out item))
            {
            }
            else if (this.sendreqs.TryGetValue(userNo, out item))
            {
            }
            else if (this.recvreqs.TryGetValue(userNo, out item))
            {
            }

            return item;
        }

        /// <summary>
        /// Removes the GID from every group that holds it, not just the first, and marks dirty once
        /// per removal.
        /// </summary>
        public void Remove(long userNo)
        {
            if (userNo == 0)
                return;

            OtherAccount item = null;
            if (this.boths.TryGetValue(userNo, out item))
            {
                this.boths.Remove(userNo);
                Dirty();
            }
            if (this.recvreqs.TryGetValue(userNo, out item))
            {
                this.recvreqs.Remove(userNo);
                Dirty();
            }
            if (this.sendreqs.TryGetValue(userNo, out item))
            {
                this.sendreqs.Remove(userNo);
                Dirty();
            }
        }

        /// <summary>
        /// 대상자가 보낸 신청을 대기 중에서 수락함으로써,
        /// 대상자는 내 친구 목록으로 들어온다. 서로 친구가 된다. 
        /// </summary>
        public void ChangeToFriend(long userNo)
        {
            // An account that is already a mutual friend needs no change.
            if (this.boths.ContainsKey(userNo))
                return;

            // Get must run before the removals below; doing it afterwards would not find the
            // account in the request groups, leaving item null and dropping the account.
            OtherAccount item = this.Get(userNo);
            if (this.recvreqs.ContainsKey(userNo))
            {
                this.recvreqs.Remove(userNo);
            }
            if (this.sendreqs.ContainsKey(userNo))
            {
                this.sendreqs.Remove(userNo);
            }

            // With no known account, the request entries are still removed, but nothing is added
            // and Dirty is not called.
            if (item == null)
                return;

            // The state is set to 1 so the stock matches the group, using the same code Add uses
            // to route mutual friends.
            item.stock.state = 1;
            this.boths.Add(item.stock.GID, item);
            Dirty();
        }

        /// <summary>
        /// The order is mutual, received, then sent, which differs from the search order in Get.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (KeyValuePair<long, OtherAccount> pair in this.boths)
            {
                OtherAccount charInst = pair.Value;
                yield return charInst;
            }
            foreach (KeyValuePair<long, OtherAccount> pair in this.recvreqs)
            {
                OtherAccount charInst = pair.Value;
                yield return charInst;
            }
            foreach (KeyValuePair<long, OtherAccount> pair in this.sendreqs)
            {
                OtherAccount charInst = pair.Value;
                yield return charInst;
            }
        }
    }
}
