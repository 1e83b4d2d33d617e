/*
 * Quest progress is kept in PlayerPrefs under a per-ID key, so it survives restarts. On enable, a
 * quest still at NONE whose IsAchieved holds is written as ACHIEVED before it registers with
 * QuestManager, so the manager sees it as done and never starts tracking it.
 */
using System;
using UnityEngine;

namespace PriveLio.Quest{
	public abstract class Quest : MonoBehaviour{
		public const string SAVE_KEY_PREFIX = "BM_QUEST_";
		
		public event Action<Quest, STATE> OnChangeState;
		//참이면 완료되지 않은 상태면 자동으로 완료 처리
		protected virtual bool IsAchieved {get{ return false;}}
		
		public abstract int GroupIndex { get; }
		public abstract int Index { get; }
		public abstract string Title { get; }
		public abstract string Description { get; }
		public abstract string RewardItemName { get; }
		public abstract int RewardCount { get; }
		public abstract string ID { get; }
		public string Key{ get{ return SAVE_KEY_PREFIX + ID;} }
		public STATE State
		{
			set{
				// States only move forward: NONE(0), then ACHIEVED(1), then REWARDED(2). An equal
				// or lower value, such as ACHIEVED when already REWARDED, writes nothing and
				// raises no event.
				if(value <= State){
					return;
				}
				PlayerPrefs.SetInt(Key, (int)value);
				PlayerPrefs.Save();
				
				if(OnChangeState != null){
					OnChangeState(this, value);
				}
			}
			get{ return (STATE)PlayerPrefs.GetInt(Key, (int)STATE.NONE);}
		}
		
		void OnEnable(){
			if(State == STATE.NONE && IsAchieved){
				PlayerPrefs.SetInt(Key, (int)STATE.ACHIEVED);
				PlayerPrefs.Save();
			}
			
			QuestManager.Register(this);
		}
		
		public abstract void BeginTracking();
		public abstract void EndTracking();
		
		
		
	}
}
