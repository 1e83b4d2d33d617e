/*
 * Serializable reward record: a REWARD_ITEM_TYPE, a count and three text fields.
 */
using UnityEngine;
using System;

[Serializable]
public struct RewardItem
{
	public REWARD_ITEM_TYPE		Type;
	public int					Count;
	public string 				Title;
	public string				Description;
	public string 				From;
}
