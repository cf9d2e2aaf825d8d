/*
 * Runs a mission scene's looping and one-off tweens. Init builds a horizontal move and a spin for
 * each biscuit, plus a windmill spin, all paused and kept alive. Saved operation flags then decide
 * which loops start. The biscuits start at once if their flag is set, and Update polls a flag each
 * frame to start the windmill. The public Pre and Set methods each play a single animation for one
 * action, and Btn_Next moves to another scene through GameManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Mission2 : MissionBase
{
	public Image m_KnifeImage;
	public Image m_RopeDown;
	public Image m_DropTrigger;
	public RectTransform m_BucketTrans;
	public RectTransform m_BirdTrans;
	public RectTransform[] m_BiscuitTrans;
	public RectTransform m_WindowMillTrans;

	public override void Init(MissionName Name)
	{
		base.Init(Name);

		for (int i = 0; i < m_BiscuitTrans.Length; i++)
		{
			// SetAutoKill(false) plus Pause keeps each tween alive but idle, so DOPlayForward in
			// Init or SetM2Button can start it later. SetDelay(i) staggers the biscuits by i
			// seconds, so the third biscuit starts 2 s after the first.
			m_BiscuitTrans[i].DOAnchorPosX(413, 10)
				.SetLoops(-1)
				.SetDelay(i)
				.SetEase(Ease.Linear)
				.SetAutoKill(false)
				.Pause();
			// With int arguments Random.Range excludes its maximum, so each biscuit spins once
			// every 2 or 3 seconds.
			m_BiscuitTrans[i].DORotate(new Vector3(0, 0, -360), Random.Range(2, 4), RotateMode.FastBeyond360)
				.SetLoops(-1)
				.SetEase(Ease.Linear)
				.SetAutoKill(false)
				.Pause();
		}
		// Restores running biscuits on reload when the button action was already saved. This is
		// the same loop as SetM2Button.
		if (GameDataManager.GetOpreationData("SetM2Button"))
		{
			for (int i = 0; i < m_BiscuitTrans.Length; i++)
			{
				m_BiscuitTrans[i].DOPlayForward();
			}
		}

		m_WindowMillTrans.DORotate(new Vector3(0, 0, -360), 3, RotateMode.FastBeyond360)
			.SetLoops(-1)
			.SetEase(Ease.Linear)
			.SetAutoKill(false)
			.Pause();

		// The intro animation opens only while its chat flag is unsaved.
		if (!GameDataManager.GetOpreationData("WatchChat4"))
		{
			WindowManager.Instance.OpenWindow<Window_Anim>(WindowName.Window_Anim).OpenAnim("Anim1");
		}
	}

	public override void Open()
	{
		base.Open();

		SoundManager.Instance.PlayBGM(SoundName.bgm2);
	}

	void Update()
	{
		// Polled every frame, so the windmill starts as soon as another part of the game saves
		// this flag; no event is involved.
		if (GameDataManager.GetOpreationData("OpenM2WindMill"))
		{
			m_WindowMillTrans.DOPlayForward();
		}
	}

	public void PreCutM2Rope()
	{
		m_KnifeImage.Visiable();
		m_KnifeImage.rectTransform.DOAnchorPosX(402, 0.5f)
				.OnComplete(delegate
				{
					m_KnifeImage.Hide();
				});
	}

	public void PreDropM2Bucket()
	{
		// Turns off the drop trigger's hit testing so the bucket drop cannot be clicked again.
		m_DropTrigger.raycastTarget = false;
		// The Yoyo with 2 loops grows the bucket to 87x250 over 1 s, then returns it to its
		// earlier size, taking 2 s in all.
		m_BucketTrans.DOSizeDelta(new Vector2(87, 250), 1)
				.SetLoops(2, LoopType.Yoyo);
	}

	public void SetM2Lollipop()
	{
		// Resets the rope to empty so the 1 s fill replays from zero after a 1 s delay.
		m_RopeDown.fillAmount = 0;
		m_RopeDown.DOFillAmount(1, 1).SetDelay(1);
	}

	public void SetM2BirdFood()
	{
		// Snaps the bird to its start point so the 0.5 s flight, delayed 1 s, always begins from
		// the same place.
		m_BirdTrans.anchoredPosition = new Vector2(440f, 283.5f);
		m_BirdTrans.DOAnchorPos(new Vector2(157f, 21.5f), 0.5f)
			.SetDelay(1);
	}

	public void SetM2Button()
	{
		for (int i = 0; i < m_BiscuitTrans.Length; i++)
		{
			m_BiscuitTrans[i].DOPlayForward();
		}
	}

	public void Btn_Next()
	{
        GameManager.Instance.GoTo(2, true);
	}
}
