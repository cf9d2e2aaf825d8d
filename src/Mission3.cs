/*
 * Drives a fishing and bird-nest scene. Init restores a set fish, with its endless shake, from the
 * saved flag and shows the intro animation until its chat flag is saved. m_SetFish mirrors the
 * SetM3Fish flag during the session. Btn_Fish uses it to run two stages: a worm sets the fish,
 * then a later click takes the key. Btn_RodeEndClick picks a panel or a chat according to whether
 * the map was taken.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission3 : MissionBase
{
	public Image m_FishImage;
	public RectTransform m_M3BoxTrans;
	public RectTransform m_ShotStoneTrans;
	public PanelBase m_PanelBeach;
	public PanelBase m_PanelHouse;

	private bool m_SetFish;

	public override void Init(MissionName Name)
	{
		base.Init(Name);
		if (GameDataManager.GetOpreationData("SetM3Fish"))
		{
			m_SetFish = true;
			m_FishImage.Visiable();
			m_FishImage.rectTransform.DOShakeRotation(1, new Vector3(0, 0, 3),50).SetLoops(-1, LoopType.Yoyo);
		}
		if (!GameDataManager.GetOpreationData("WatchChat10"))
		{
			WindowManager.Instance.OpenWindow<Window_Anim>(WindowName.Window_Anim).OpenAnim("Anim3");
		}
	}

	public override void Open()
	{
		base.Open();

		SoundManager.Instance.PlayBGM(SoundName.bgm4);
	}

	public void PreShotM3BirdNest()
	{
		// Puts the box at its start point first, so every replay of the sequence starts from the
		// same place.
		m_M3BoxTrans.anchoredPosition = new Vector2(-342, 192);
		// Timeline: the stone moves from 0 to 0.25 s and fades at once. The box's first leg runs
		// from 0.25 to 0.75 s, with a turn to -55 inserted from 0.25 to 0.5 s. The second leg runs
		// from 0.75 to 1.25 s, and the turn to -20 from 1.0 to 1.1 s overlaps it.
		DOTween.Sequence()
			.Append(m_ShotStoneTrans.DOAnchorPos(new Vector2(-342, 185), 0.25f))
			.Append(m_ShotStoneTrans.GetComponent<Image>().DOFade(0, 0))
			.Append(m_M3BoxTrans.DOAnchorPos(new Vector2(-272, -16.5f), 0.5f).SetEase(Ease.Linear))
			.Insert(0.25f, m_M3BoxTrans.DORotate(new Vector3(0, 0, -55), 0.25f))
			.Append(m_M3BoxTrans.DOAnchorPos(new Vector2(-108f, -123), 0.5f).SetEase(Ease.Linear))
			.Insert(1f, m_M3BoxTrans.DORotate(new Vector3(0, 0, -20), 0.1f));
	}

	public void Btn_RodeEndClick()
	{
		if (GameDataManager.GetOpreationData("GetM3Map"))
		{
			MissionManager.Instance.OpenPanel(m_PanelBeach);
			Window_Chat.ChargeStartChat("12", true);
		}
		else
		{
			// The callback runs after the fade to black, so chat "11" starts only once the black
			// screen is hidden again.
			UIRoot.Instance.ShowBlack(false, delegate
			{
				UIRoot.Instance.HideBlack(false, null);
				Window_Chat.ChargeStartChat("11", false);
			});
		}
	}

	public void Btn_Fish()
	{
		Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		// This is checked before the worm branch, so clicking a fish that is already set gives the
		// key instead of using another worm.
		if (m_SetFish == true && !GameDataManager.GetOpreationData("GetM3FishKey"))
		{
			// DOKill stops the endless shake before the image is hidden.
			m_FishImage.rectTransform.DOKill();
			m_FishImage.Hide();
			bag.GetItem(GameDataManager.GetItemInfo("M3FishKey"), true, true);
			GameDataManager.SaveMissionData("SetM3Fish", string.Empty);
			GameDataManager.SaveOperationData("GetM3FishKey");
			return;
		}
		// Without the worm selected, a click on an unset fish does nothing.
		if (!bag.IsSelect("M3FishWorm")) return;
		m_SetFish = true;
		bag.UseItem(true);
		m_FishImage.Show();
		// The shake starts 3 s after the fish appears.
		m_FishImage.rectTransform.DOShakeRotation(1, new Vector3(0, 0, 3),50).SetLoops(-1, LoopType.Yoyo).SetDelay(3);
		GameDataManager.SaveOperationData("SetM3Fish");
	}

	public void Btn_OpenDoor()
	{
        GameManager.Instance.GoTo(4, true);
	}
}
