/*
 * Shows the remaining moves and draws attention to them. OnGameReady sets the label and the
 * allowed moves and clears any warning. Each OnChangeRemainMove updates the count and may slide in
 * the five-move message. It then plays the bonus particle, a looping warning pulse for 1 to 5
 * moves, or a single pop through AnimateGain. warningSeq is kept so StopWarningEffect can kill it
 * and restore the count's scale and colour.
 */
using UnityEngine;
using PriveLio.Diagnostics;

public class TimeOrMove : MonoBehaviour {
	const float WARNING_TIME_AMOUNT = 10.0f;
	const int WARNING_MOVE_AMOUNT = 5;

	/// <summary>
	/// 어떤 조건으로 클리어해야하는지 말해줌 (영어표기)
	/// </summary>
	public TMPro.TextMeshPro clearCondition;

	/// <summary>
	/// 카운트되는 수 초 or 이동 수
	/// </summary>
	public TMPro.TextMeshPro count;

	public GameObject warningMessage;
	public ParticleSystem bonusEffect;
	
	private Holoville.HOTween.Sequence warningSeq;

	void OnEnable() {
		JMFRelay.OnGameReady += OnGameReady;
		JMFRelay.OnChangeRemainMove += OnChangeRemainMove;
		bonusEffect.Stop();
	}

	void OnDisable() {
		JMFRelay.OnGameReady -= OnGameReady;
		JMFRelay.OnChangeRemainMove -= OnChangeRemainMove;
		StopWarningEffect();
	}

	void OnGameReady() {
		clearCondition.text = "MOVES";
		count.text = JMFUtils.GM.AllowedMoves.ToString();
		StopWarningEffect();
	}

	void OnChangeRemainMove(int remainMove) {
		// Negative counts are shown as 0.
		count.text = Mathf.Max(0, remainMove).ToString();

		// The message appears only at exactly five moves, outside bonus, in levels with at least
		// 20 allowed moves; a 15-move level never shows it.
		if(remainMove > 0 && remainMove == WARNING_MOVE_AMOUNT && JMFUtils.GM.AllowedMoves >= 20 && JMFUtils.GM.State != JMF_GAMESTATE.BONUS) {
			BMSoundHelper.Play("alert5move");
			warningMessage.SetActive(true);
			Vector3 originPos = warningMessage.transform.localPosition;
			Vector3 startPos = warningMessage.transform.localPosition;
			startPos.x -= 15;
			Vector3 targetPos = warningMessage.transform.localPosition;
			targetPos.x -= 15;
			// On completion the message is put back at its original position and hidden, so each
			// showing starts from the same place.
			Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().OnComplete(delegate () { warningMessage.transform.localPosition = originPos; warningMessage.SetActive(false); }));
			// The message slides in from 15 units left over 0.5s, then at 4s eases 15 units left
			// over 1s before the completion resets it.
			seq.Append(Holoville.HOTween.HOTween.From(warningMessage.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", startPos).Ease(Holoville.HOTween.EaseType.EaseOutBack)));
			seq.Insert(4f, Holoville.HOTween.HOTween.To(warningMessage.transform, 1f, new Holoville.HOTween.TweenParms().Prop("localPosition", targetPos).Ease(Holoville.HOTween.EaseType.EaseOutBack)));
			seq.Play();
		}
		
		// During bonus, every move change pops the count and replays the bonus particle.
		if(JMFUtils.GM.State == JMF_GAMESTATE.BONUS) {
			AnimateGain(count.gameObject);
			StopWarningEffect();
			StartBonusEffect();
		} else if(JMFUtils.GM.State != JMF_GAMESTATE.BONUS && remainMove > 0 && remainMove <= WARNING_MOVE_AMOUNT) {
			StartWarningEffect();
		} else {
			AnimateGain(count.gameObject);
			StopWarningEffect();
		}
	}

	/// <summary>
	/// 시간/이동수가 부족할 때 남은 숫자 강조
	/// </summary>
	void StartWarningEffect() {
		// Any running pulse is stopped first so that only one loop exists.
		if(warningSeq != null) {
			StopWarningEffect();
		}

		// The Yoyo loop squashes the count to (0.85, 1.05) over 0.15s and back over 0.2s while
		// tinting it red over 0.35s. After a 0.1s pause it plays in reverse, repeating forever.
		warningSeq = new Holoville.HOTween.Sequence(new Holoville.HOTween.SequenceParms().Loops(-1, Holoville.HOTween.LoopType.Yoyo));

		// 숫자 움찔거림
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(0.85f, 1.05f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack);
		warningSeq.Insert(0f, Holoville.HOTween.HOTween.To(count.transform, 0.15f, parms));
		parms = new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).Ease(Holoville.HOTween.EaseType.EaseOutBack);
		warningSeq.Insert(0.15f, Holoville.HOTween.HOTween.To(count.transform, 0.2f, parms));

		// 숫자 깜박거림
		parms = new Holoville.HOTween.TweenParms().Prop("color", new Color(1f, 0.32f, 0.32f));
		warningSeq.Insert(0f, Holoville.HOTween.HOTween.To(count, 0.35f, parms));
		warningSeq.AppendInterval(0.1f);

		warningSeq.Play();
	}

	void StartBonusEffect() {
		bonusEffect.Play();
	}
	
	/// <summary>
	/// 시간/이동수가 부족할 때 남은 숫자 강조 끄기
	/// </summary>
	void StopWarningEffect() {
		if(warningSeq != null) {
			warningSeq.Kill();
			warningSeq = null;
		}
		// Killing a tween leaves values mid-way, so the scale and colour are restored explicitly.
		count.transform.localScale = Vector3.one;
		count.color = Color.white;
	}

	Holoville.HOTween.Tweener AnimateGain(GameObject go) {
		Debugger.Assert(go != null, "TimeOrMove.AnimateGain : go is null");
		// Completing the previous pop by the object's instance ID returns its scale before a new
		// one starts. The new pop reaches 1.2 and returns, two yoyo loops over 0.28s.
		Holoville.HOTween.HOTween.Complete(go.GetInstanceID());
		Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one * 1.2f).IntId(go.GetInstanceID()).Loops(2, Holoville.HOTween.LoopType.Yoyo).Ease(Holoville.HOTween.EaseType.EaseInOutQuad);
		return Holoville.HOTween.HOTween.To(go.transform, 0.14f, parms);
	}
}
