/*
 * Drives the score text, the progress gauge and the three star markers from JMFRelay events,
 * subscribed on enable and removed on disable. OnGameReady clears the display and places the first
 * two stars by their thresholds. OnChangeScore animates the number and resizes a gauge that is 172
 * wide at the third threshold. OnAchieveStar lights the reached stars, with isAchievedScores
 * limiting the particle and sound to the first time each star is reached per game.
 */
using UnityEngine;
using PriveLio;
using TMPro;

public class ScoreProgress : MonoBehaviour
{
	public TextMeshPro scoreText;
	public tk2dSlicedSprite progressFg;
	public tk2dSprite[] stars;

	private bool[] isAchievedScores = new bool[3];
	private float boarder = 0.33333334f;

	private void OnEnable()
	{
		JMFRelay.OnGameReady += OnGameReady;
		JMFRelay.OnGameStart += OnGameStart;
		JMFRelay.OnChangeScore += OnChangeScore;
		JMFRelay.OnAchieveStar += OnAchieveStar;
	}

	public void OnDisable()
	{
		JMFRelay.OnGameReady -= OnGameReady;
		JMFRelay.OnGameStart -= OnGameStart;
		JMFRelay.OnChangeScore -= OnChangeScore;
		JMFRelay.OnAchieveStar -= OnAchieveStar;
	}

	private void OnGameReady()
	{
		isAchievedScores = new bool[3];

		scoreText.text = "0";
		progressFg.borderLeft = 0f;
		progressFg.borderRight = 0f;
		progressFg.dimensions = new Vector2(0f, 19f);

		//별표 표시 위치 계산
		stars[0].transform.localPosition = new Vector3(JMFUtils.GM.CurrentLevel.scoreToReach[0] * 1f / JMFUtils.GM.CurrentLevel.scoreToReach[2] * 3.4f, 0f, -1f);
		// Each threshold's ratio to the last threshold places the star along a 3.4-unit span;
		// thresholds of 1000, 2000 and 4000 put star 0 at 0.85 and star 1 at 1.7.
		stars[1].transform.localPosition = new Vector3(JMFUtils.GM.CurrentLevel.scoreToReach[1] * 1f / JMFUtils.GM.CurrentLevel.scoreToReach[2] * 3.4f, 0f, -1f);

		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].spriteName = "obj_star_progress_off";
		}
	}

	private void OnGameStart()
	{
		scoreText.text = "0";
	}

	private void OnChangeScore(long score)
	{
		scoreText.IncreaseNumberWithAnimation((int)score, 0.3f);

		//gauge
		float width = 172f * (score * 1f / JMFUtils.GM.CurrentLevel.scoreToReach[2]);
		width = Mathf.Min(172f, width);
		width = Mathf.Max(0, width);

		// Short bars use smaller sliced borders so the borders never exceed the width. Width 9
		// gives a left border of 9/45 = 0.2; from 15 the left border is full, and from 30 the
		// right one is added.
		if(width < 15f){
			progressFg.borderLeft = width / 45;
			progressFg.borderRight = 0;
		} else if(width < 30) {
			progressFg.borderLeft = boarder;
			progressFg.borderRight = 0;
		} else {
			progressFg.borderLeft = boarder;
			progressFg.borderRight = boarder;
		}

		progressFg.dimensions = new Vector2(width, 19f);
	}

	private void OnAchieveStar(int achieveIndex)
	{
		for (int i = 0; i < stars.Length; i++)
		{
			bool isAchieved = i < achieveIndex;

			stars[i].spriteName = isAchieved ? "obj_star_progress_on" : "obj_star_progress_off";

			// Only a star newly reached since the last OnGameReady plays its particle and sound;
			// later calls just keep its sprite on.
			if (isAchieved && !isAchievedScores[i])
			{
				stars[i].transform.GetComponentInChildren<ParticleSystem>().Play();
				isAchievedScores[i] = true;

				BMSoundHelper.Play("star_c");
			}
		}
	}
}
