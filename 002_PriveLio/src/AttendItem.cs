/*
 * Shows one day's slot in an attendance strip: the day label, a reward or empty placeholder, and a
 * completion mark. SetAttendItem sets the state from how far rewards have progressed, and
 * ShowGetItem animates the mark in for a day just claimed.
 */
using UnityEngine;
using Holoville.HOTween;

using System;
using TMPro;

public class AttendItem : MonoBehaviour{
	public TextMeshPro dayText;
	public GameObject completeIcon;
    public GameObject item;
    public GameObject noneItem;

	// ======================================================================
	// unity
	// ======================================================================
	void Awake () {
		Director.InspectPublicField(this);
	}

	// ======================================================================
	// public method
	// ======================================================================
	public void	SetAttendItem (int day, int rewardIndex, bool gainReward, bool isFromSpinPopup = false) {
		// A gained reward with rewardIndex 0 is treated as 7, so every day up to 7 shows as
		// complete outside the spin popup.
		if(gainReward && rewardIndex == 0 && isFromSpinPopup == false){
			rewardIndex = 7;
		}
		// Stopping any running ShowGetItem tween and restoring full scale keeps a repeat call from
		// leaving the mark half-grown.
		HOTween.Kill(completeIcon.transform);
		completeIcon.transform.localScale = Vector3.one;
		completeIcon.SetActive(rewardIndex >= day);

		// Coming from the spin popup with rewardIndex -1 marks every day except day 7 complete. It
		// then returns before touching the label or item objects.
		if(rewardIndex == -1 && isFromSpinPopup && day != 7){
			completeIcon.SetActive(true);
            return;
        }

        // Day 1 shows the empty placeholder and no label once a "dailyRewardDate" preference
        // exists.
        if (day == 1 && PlayerPrefs.HasKey("dailyRewardDate")) {
            dayText.text = String.Empty;
            noneItem.SetActive(true);
            item.SetActive(false);
        }
        else {
            dayText.text = string.Format("Day {0}", day);
            noneItem.SetActive(false);
            item.SetActive(true);
        }
            
	}

	public void ShowGetItem(){
		completeIcon.transform.localScale = new Vector3(0f,0f,1f);
		completeIcon.SetActive(true);

		HOTween.To(completeIcon.transform, 0.3f, "localScale", Vector3.one);
	}

}
