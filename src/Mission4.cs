/*
 * Runs a multi-puzzle scene whose state lives in saved operation flags. Each button handler
 * performs an action and saves its flag. InitOperation reads those flags on entry and rebuilds the
 * same end state without animation: the saw, the handle, the car, the fairy and key, the stars and
 * the balloon exit. Some outcomes need two flags in either order. OpenM4Balloon and FireM4Balloon
 * each check the other, so whichever runs second enables the exit. Star toggles are held only in
 * memory in m_StarValues.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission4 : MissionBase
{
	public Image m_HitSawTrigger;
	public Image m_HandleMask;
	public Image m_StoneImage;
	public Image m_PineappleImage;
	public Image m_Paper1Image;
	public Image m_Paper2Image;
	public Image m_CobNetImage;
	public Image m_FairyImage;
	public Image m_RainbowImage;
	public Image m_KeyImage;
	public Image[] m_StarTriggers;
	public Image m_EdgeAxeTrigger;
	public Image m_EdgeAxeImage;
	public Image m_NextTrigger;
	public Image m_NextCursor;
	public Image m_SawFloating;
	public RectTransform m_SawTrans;
	public RectTransform m_BucketTrans;
	public RectTransform m_CarTrans;

	private Tweener m_BucketTweener;
	/// <summary>
	/// Holds one slot per star, 1 for lit and 0 for unlit. Its 11 entries match the 11 characters
	/// of the pattern that Btn_StarClick compares, and the values are not saved.
	/// </summary>
	private int[] m_StarValues = new int[11];

	public override void Init(MissionName Name)
	{
		base.Init(Name);

		Window_Chat.ChargeStartChat("7", true);
	}

	public override void Open()
	{
		base.Open();

		SoundManager.Instance.PlayBGM(SoundName.bgm3);
	}

	public override void InitOperation()
	{
		base.InitOperation();

		//判断锯子 捡锯子
		if (GameDataManager.GetOpreationData("SetM4Stone") && GameDataManager.GetOpreationData("HitM4Saw"))
		{
			// Shows the scene after the hit. If the saw was not picked up, it is left clickable at
			// the landing point that the Btn_HitSaw tween ends on.
			m_SawFloating.enabled = m_StoneImage.enabled = false;
			if (GameDataManager.GetOpreationData("GetM4Saw"))
			{
				m_SawTrans.GetComponent<Image>().enabled = false;
			}
			else
			{
				m_SawTrans.GetComponent<Image>().raycastTarget = true;
				m_SawTrans.anchoredPosition = new Vector2(-280, -130);
			}
			if (GameDataManager.GetOpreationData("ApartM4Seesaw"))
			{
				m_HitSawTrigger.InVisiable(false);
			}
		}

		//安装手柄
		if (GameDataManager.GetOpreationData("SetM4Handle"))
		{
			m_HandleMask.InVisiable();
			// The pineapple shows only while it is in the bucket and paper 2 is not yet taken. A
			// bucket dip then swaps it for paper 2.
			if (!GameDataManager.GetOpreationData("GetM4Paper2") && GameDataManager.GetOpreationData("SetM4Pineapple"))
			{
				m_PineappleImage.Visiable();
			}
		}

		//去掉汽车刹车
		if (GameDataManager.GetOpreationData("RemoveM4CarBrake"))
		{
			// Uses the same end values as the RemoveM4CarBrake tween, so a reload matches the
			// animated result.
			m_CarTrans.anchoredPosition = new Vector2(16, 79);
			m_CarTrans.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			m_CobNetImage.enabled = false;
		}

		if (GameDataManager.GetOpreationData("SetM4Apple") && !GameDataManager.GetOpreationData("GetM4Key"))
		{
			m_FairyImage.Visiable();
			m_RainbowImage.fillAmount = 1;
			m_KeyImage.Visiable(true);
		}

		if (GameDataManager.GetOpreationData("CompleteM4Stars"))
		{
			for (int i = 0; i < m_StarTriggers.Length; i++)
			{
				m_StarTriggers[i].raycastTarget = false;
			}
			// Relights the first 7 stars, which are the seven 1s of the solved pattern.
			for (int i = 0; i < 7; i++)
			{
				m_StarTriggers[i].Visiable();
			}
			if (!GameDataManager.GetOpreationData("GetM4EdgeAxe"))
			{
				m_EdgeAxeImage.Visiable();
				m_EdgeAxeTrigger.Visiable(true);
			}
		}

		// The exit opens only once both balloon steps are saved.
		if (GameDataManager.GetOpreationData("OpenM4Balloon") && GameDataManager.GetOpreationData("FireM4Balloon"))
		{
			m_NextCursor.Visiable();
			m_NextTrigger.raycastTarget = true;
		}
	}

	public void Btn_HitSaw()
	{
		Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

		// A selected screw takes priority over the hit check and trades the saw trigger for the
		// seesaw item.
		if (bag.IsSelect("M4Screw"))
		{
			bag.GetItem(GameDataManager.GetItemInfo("M4Seesaw"), true, true);
			bag.UseItem(true);
			GameDataManager.SaveOperationData("ApartM4Seesaw");
			m_HitSawTrigger.Hide(false);
			return;
		}
		if (GameDataManager.GetOpreationData("HitM4Saw"))//已经点击过就不能在点击了
		{
			UIRoot.Instance.ShowTop("2054");
			return;
		}
		// The flag is saved before the animation, so a second click reaches the message above.
		GameDataManager.SaveOperationData("HitM4Saw");
		m_HitSawTrigger.rectTransform.DORotate(new Vector3(0, 0, 15), 0.1f);
		m_StoneImage.rectTransform.DOAnchorPos(new Vector2(-355, 329), 0.25f);
		m_SawTrans.DOAnchorPos(new Vector2(-280, -130), 1).SetDelay(0.15f);
		m_SawTrans.DORotate(new Vector3(0, 0, -360), 1).SetDelay(0.15f);
		m_SawTrans.GetComponent<Image>().raycastTarget = true;
	}

	public void Btn_GetSaw()
	{
		WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).GetItem(GameDataManager.GetItemInfo("M4Saw"), true, true);
		GameDataManager.SaveOperationData("GetM4Saw");
		m_SawTrans.GetComponent<Image>().Hide(false);
	}

	public void Btn_BucketDown()
	{
		if (GameDataManager.GetOpreationData("SetM4Handle"))
		{
			// Clicks are ignored while a dip is still running.
			if (m_BucketTweener != null && m_BucketTweener.IsPlaying())
				return;

			// The Yoyo with 2 loops drops to y -70 in 0.5 s and rises back. OnStepComplete fires
			// at the bottom, and the callback clears itself so nothing fires again on the way up.
			m_BucketTweener = m_BucketTrans.DOAnchorPosY(-70, 0.5f)
				.SetLoops(2, LoopType.Yoyo)
				.OnStepComplete(
				delegate
				{
					// A pineapple in the bucket with paper 2 untaken turns into paper 2. Otherwise
					// paper 1 appears if it is untaken.
					if (GameDataManager.GetOpreationData("SetM4Pineapple") && !GameDataManager.GetOpreationData("GetM4Paper2"))
					{
						m_Paper2Image.Visiable();
						m_PineappleImage.InVisiable();
					}
					else
					{
						if (!GameDataManager.GetOpreationData("GetM4Paper1"))
						{
							m_Paper1Image.Visiable();
						}
					}
					m_BucketTweener.OnStepComplete(null);
				});
		}
		else
		{
			// Before the handle is installed, a click only installs it, and only when the handle
			// item is selected.
			Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
			if (bag.IsSelect("M4Handle"))
			{
				GameDataManager.SaveOperationData("SetM4Handle");
				bag.UseItem(true);
				m_HandleMask.Hide();
			}
			else
			{
				UIRoot.Instance.ShowTop("2064");
			}
		}
	}

	public void Btn_BucketClick()
	{
		Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		if (bag.IsSelect("M4Pineapple"))//放菠萝
		{
			GameDataManager.SaveOperationData("SetM4Pineapple");
			bag.UseItem(true);
			m_PineappleImage.Show();
		}
		else
		{
			if (GameDataManager.GetOpreationData("SetM4Pineapple") && !GameDataManager.GetOpreationData("GetM4Paper2"))//拿字条2
			{
				// The alpha test lets a paper be taken only after a bucket dip has shown it. Both
				// checks run, so one click can collect both papers.
				if (m_Paper2Image.color.a != 0)
				{
					bag.GetItem(GameDataManager.GetItemInfo("M4Paper2"), true, true);
					GameDataManager.SaveOperationData("GetM4Paper2");
					m_Paper2Image.Hide();
				}
			}
			if (!GameDataManager.GetOpreationData("GetM4Paper1"))//拿字条1
			{
				if (m_Paper1Image.color.a != 0)
				{
					bag.GetItem(GameDataManager.GetItemInfo("M4Paper1"), true, true);
					GameDataManager.SaveOperationData("GetM4Paper1");
					m_Paper1Image.Hide();
				}
			}
		}
	}

	public void RemoveM4CarBrake()
	{
		m_CarTrans.DOAnchorPos(new Vector2(16, 79), 1).SetEase(Ease.InQuart);
		m_CarTrans.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 1).SetEase(Ease.InQuart);
		// The net's hide is delayed 0.8 s, so it vanishes near the end of the 1 s car move.
		m_CobNetImage.Hide().SetDelay(0.8f);
	}

	public void SetM4Apple()
	{
		//仙女出现
		m_FairyImage.Show();
		m_RainbowImage.DOFillAmount(1, 1);
		//钥匙
		m_KeyImage.Show(true).SetDelay(0.75f);
		// Starts chat "25" together with the fairy animation.
		Window_Chat.ChargeStartChat("25", true);
	}

	public void FireM4Balloon()
	{
		if (GameDataManager.GetOpreationData("OpenM4Balloon"))
		{
			m_NextTrigger.raycastTarget = true;
			m_NextCursor.Show();
		}
	}

	public void OpenM4Balloon()
	{
		if (GameDataManager.GetOpreationData("FireM4Balloon"))
		{
			m_NextTrigger.raycastTarget = true;
			m_NextCursor.Show();
		}
	}

	public void Btn_StarClick(int index)
	{
		// Each click toggles the star between lit and unlit.
		if (m_StarValues[index] == 1)
		{
			m_StarValues[index] = 0;
			m_StarTriggers[index].Hide();
		}
		else
		{
			m_StarValues[index] = 1;
			m_StarTriggers[index].Show();
		}
		// Builds the 11-digit state. For example, stars 0 to 6 lit and 7 to 10 unlit give
		// "11111110000", which solves the puzzle; any other lit star breaks it.
		string starPattern = string.Empty;
		for (int i = 0; i < m_StarValues.Length; i++)
		{
			starPattern += m_StarValues[i];
		}
		if (starPattern == "11111110000")
		{
			GameDataManager.SaveOperationData("CompleteM4Stars");
			for (int i = 0; i < m_StarTriggers.Length; i++)
			{
				m_StarTriggers[i].raycastTarget = false;
			}
			m_EdgeAxeTrigger.Visiable(true);
			m_EdgeAxeImage.Visiable();
		}
	}

	public void Btn_GetCoin()
	{
		Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		// Only one coin is given while the bag holds one.
		if (bag.HasItem("M4Coin"))
			return;
		bag.GetItem(GameDataManager.GetItemInfo("M4Coin"), true, true);
	}

	public void Btn_Next()
	{
		WindowManager.Instance.OpenWindow<Window_Anim>(WindowName.Window_Anim).OpenAnim("Anim2");
	}
}
