/*
 * Keeps the registered quests in a list, counts them by state and reacts to their state changes.
 * An ACHIEVED change ends tracking and queues the quest for a banner; a REWARDED change grants its
 * reward items through Wallet. Banners play one at a time: a single coroutine drains the queue and
 * waits on the OnAchievedQuest coroutine for each quest before taking the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace PriveLio.Quest{
	public class QuestManager : SingletonMonoBehaviour<QuestManager>{
		
		[HideInInspector]
		public GameObject				questObj;
		/// <summary>
		/// Supplied by whatever shows the banner; if it is null, queued quests are dequeued and no
		/// banner is shown.
		/// </summary>
		public static Func<Quest, IEnumerator>	OnAchievedQuest;
		
		private bool isDisplayingBanner;
		private List<Quest> quests = new List<Quest>();
		private Queue displayQueue = new Queue();
		
		/// <summary>
		/// Each read walks the whole list and reads PlayerPrefs once per quest.
		/// </summary>
		public static int AchievedCount{
			get{
				int a = 0;
				for(int i=0, imax = Quests.Count; i < imax; i++){
					if(Quests[i].State == STATE.ACHIEVED){
						a++;
					}
				}
				
				return a;
			}
		}
		
		public static int RewardedCount{
			get{
				int a = 0;
				for(int i=0, imax = Quests.Count; i < imax; i++){
					if(Quests[i].State == STATE.REWARDED){
						a++;
					}
				}
				
				return a;
			}
		}
		
		public static List<Quest> Quests{ get{ return Instance.quests;} }
		
		public static void Register(Quest quest){ Instance._Register(quest);}
		public static void Unregister(Quest quest){ Instance._Unregister(quest);}
		
		
		public static Quest GetQuestWithID(string id){
			return Instance._GetQuestWithID(id);
		}
		
		#region Public Functions
		public void _Register(Quest quest){
			
			// Skipping duplicates keeps the handler from being subscribed twice, which would grant
			// the reward twice for a single change.
			if(quests.Contains(quest)){
				return;
			}
			
			quest.OnChangeState += OnChangeState;
			
			if(quest.State == STATE.NONE){
				quest.BeginTracking();
			}
			
			quests.Add(quest);
		}
		public void _Unregister(Quest quest){
			if(!quests.Contains(quest)){
				return;
			}
			
			quest.OnChangeState -= OnChangeState;
			
			if(quest.State == STATE.NONE){
				quest.EndTracking();
			}
			
			quests.Remove(quest);
	      
		}
		
		public void ResetQuest(){
			
			if(questObj != null){
				GameObject.DestroyImmediate(questObj);
			}
			
			questObj = new GameObject("Quest");
			questObj.transform.parent = transform;
			
		}
		
		#endregion
		
		#region Private Functions
		private void OnChangeState(Quest quest, STATE state){
			
			if(state == STATE.ACHIEVED){
				quest.EndTracking();
				ShowNotifiactionBanner(quest);
			}
			
			if(state == STATE.REWARDED){
				GainRewardItem(quest);
			}
			
		}
		
		private Quest _GetQuestWithID(string id){
			return quests.Find(a=>a.ID.Equals(id));
		}
		
		private void ShowNotifiactionBanner(Quest quest){
			displayQueue.Enqueue(quest);
			// A coroutine is started only when none is draining the queue; a quest queued during a
			// display is picked up by the loop that is already running.
			if(!isDisplayingBanner){
				StartCoroutine(coShowNotifiactionBanner());
			}
		}
		
		private IEnumerator coShowNotifiactionBanner(){
			
			isDisplayingBanner = true;
			
			while(displayQueue.Count > 0){
				Quest quest = displayQueue.Dequeue() as Quest;
				if(OnAchievedQuest != null){
					yield return StartCoroutine(OnAchievedQuest(quest));
				}
			}
			
			
			isDisplayingBanner = false;
		}
		
		private void GainRewardItem(Quest quest){
			Wallet.Gain(quest.RewardItemName, quest.RewardCount, null);
		}
		#endregion
		
	}
}
