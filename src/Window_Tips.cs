/*
 * Shows the current level's hint list and, once a hint is paid for, its full picture. Init parses
 * per-level costs and name IDs once; each Open refreshes texts, rebuilds items only when the level
 * changed, and shows the selection panel. A locked item asks for gold confirmation whose callback
 * saves the unlock and opens the picture, while unlocked items open directly. The key
 * "Level"+level+"Tip"+index ties the saved flag, the picture asset and the item position together,
 * so all three must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// 提示
public class Window_Tips : WindowBase
{
	public Image m_TipPic;
	public Text m_TitleText;
	public Text m_TitleText2;
	public Text m_GoldCountText;
	public RectTransform m_TipItemContent;
	public RectTransform m_TipPicContent;
	public GameObject m_SelectionPanel;
	public GameObject m_TipPanel;
	public GameObject m_TipItemPrefab;

	/// <summary>
	/// Index of the level whose items are built; -1 makes the first EnterMission build them.
	/// </summary>
	private int m_NowMission = -1;
	private TipConsume[] m_TipConsumeInfo;
	private AspectRatioFitter m_AspectRatioFitter;
	/// <summary>
	/// Item views reused across levels; an item's position equals the hint index bound to its click
	/// listener.
	/// </summary>
	private List<TipItem> m_TipItemPool = new List<TipItem> ();
	private int m_NowLanguage;

	public override void Init (WindowName Name)
	{
		base.Init (Name);
		m_AspectRatioFitter = m_TipPic.GetComponent<AspectRatioFitter>();
		// 初始化道具消耗
		TextAsset tipAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas,"TipConsume");
		GameDatas tipsInfo=JsonUtility.FromJson<GameDatas>(tipAsset.text);
		m_TipConsumeInfo = new TipConsume[tipsInfo.Infos.Length];
		// Entry i describes level i: Texts[1] holds costs and Texts[2] name IDs, both split on
		// ';', so "10;20;30" gives costs {10,20,30}. Both lists are read by the same index, so
		// they need equal length, and int.Parse throws on a non-number.
		for (int i = 0; i < tipsInfo.Infos.Length; i++) {
			TipConsume tipInfo = new TipConsume ();
			m_TipConsumeInfo [i] = tipInfo;
			string[] consumes = tipsInfo.Infos [i].Texts[1].Split (';');
			tipInfo.m_TipConsumes = new int[consumes.Length];
			for (int j = 0; j < consumes.Length; j++) {
				tipInfo.m_TipConsumes [j] = int.Parse (consumes [j]);
			}
			tipInfo.m_TipNamesID = tipsInfo.Infos [i].Texts[2].Split (';');
		}
	}

	public override void Open ()
	{
		base.Open ();
		RefreshLanguage ();
		EnterMission ();
		m_GoldCountText.text = GameDataManager.Gold.ToString();
		m_TipPanel.SetActive (false);
		m_SelectionPanel.SetActive (true);
	}

	// 刷新语言
	public void RefreshLanguage()
	{
		// Skips the text refresh while the stored language matches the current one.
		if (m_NowLanguage == GameDataManager.Language)
			return;
		m_NowLanguage = GameDataManager.Language;
		m_TitleText.SetText (TextID.TipTitle);
		m_TitleText2.text = m_TitleText.text;
		for (int i = 0; i < m_TipItemPool.Count; i++) {
			m_TipItemPool[i].RefershName ();
		}
	}

	// 进入关卡设置道具
	public void EnterMission()
	{
		// Same level as last time, so the pool already fits and nothing is rebuilt.
		if (((int)MissionManager.Instance.m_MissionNow.m_MissionName) == m_NowMission)
			return;
		m_NowMission = (int)MissionManager.Instance.m_MissionNow.m_MissionName;
		m_TipItemContent.anchoredPosition = Vector2.zero;
		int i = 0;
		// Pool too small: reuse every pooled item, then create the rest, e.g. 3 pooled and 5
		// needed reinitialises 0–2 and instantiates 3–4.
		if (m_TipConsumeInfo [m_NowMission].m_TipConsumes.Length > m_TipItemPool.Count) {

			for (; i < m_TipItemPool.Count; i++) {
				Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite> (AssetBundleNames.textures, 
					"Level" + m_NowMission + "Cover" + i);
				// A saved flag means the hint is unlocked, so the item gets no cost.
				if (GameDataManager.GetSetttingData ("Level" + m_NowMission + "Tip" + i, false)) {
					m_TipItemPool[i].InitTip (sprite, m_TipConsumeInfo [m_NowMission].m_TipNamesID [i]);
				}else {
					m_TipItemPool[i].InitTip (sprite, m_TipConsumeInfo [m_NowMission].m_TipNamesID [i], m_TipConsumeInfo [m_NowMission].m_TipConsumes [i]);
				}
			}
			for (; i < m_TipConsumeInfo [m_NowMission].m_TipConsumes.Length; i++) {
				Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite> (AssetBundleNames.textures, 
					"Level" + m_NowMission + "Cover" + i);
				TipItem item = Instantiate (m_TipItemPrefab).GetComponent<TipItem>();
				item.transform.SetParent (m_TipItemContent, false);
				if (GameDataManager.GetSetttingData ("Level" + m_NowMission + "Tip" + i, false)) {
					item.InitTip (sprite, m_TipConsumeInfo [m_NowMission].m_TipNamesID [i]);
				}else {
					item.InitTip (sprite, m_TipConsumeInfo [m_NowMission].m_TipNamesID [i], m_TipConsumeInfo [m_NowMission].m_TipConsumes [i]);
				}
				// Copies i because the lambda would otherwise capture the shared loop variable and
				// every button would pass its final value.
				int index = i;
				item.m_Button.onClick.AddListener (() => Btn_ItemClick (index));
				m_TipItemPool.Add (item);
			}
		} else {
			// Pool big enough: reinitialise the first N items and hide the surplus, e.g. 5 pooled
			// and 3 needed hides items 3–4.
			for (; i < m_TipConsumeInfo [m_NowMission].m_TipConsumes.Length; i++) {
				Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite> (AssetBundleNames.textures, 
					"Level" + m_NowMission + "Cover" + i);
				if (GameDataManager.GetSetttingData ("Level" + m_NowMission + "Tip" + i, false)) {
					m_TipItemPool[i].InitTip (sprite, m_TipConsumeInfo [m_NowMission].m_TipNamesID [i]);
				}else {
					m_TipItemPool[i].InitTip (sprite, m_TipConsumeInfo [m_NowMission].m_TipNamesID [i], m_TipConsumeInfo [m_NowMission].m_TipConsumes [i]);
				}
			}
			for (; i < m_TipItemPool.Count; i++) {
				m_TipItemPool[i].gameObject.SetActive (false);
			}
		}
	}

	public void OpenTip(int index)
	{
		Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite> (AssetBundleNames.textures,"Level" + m_NowMission + "Tip" + index);
		m_TipPic.sprite = sprite;
		// Fits the frame to the picture's proportions, e.g. an 800×400 sprite gives 2.
		m_AspectRatioFitter.aspectRatio = sprite.textureRect.width / sprite.textureRect.height;
		m_TipPicContent.anchoredPosition = Vector2.zero;
		m_SelectionPanel.SetActive (false);
		m_TipPanel.SetActive (true);
	}

	public void Btn_CloseTip()
	{
		SoundManager.Instance.PlayEffect (SoundName.button);
		m_TipPanel.SetActive (false);
		m_SelectionPanel.SetActive (true);
	}

	public void Btn_ItemClick(int index)
	{
		SoundManager.Instance.PlayEffect (SoundName.button);
		if (GameDataManager.GetSetttingData ("Level" + m_NowMission + "Tip" + index, false)) {
			OpenTip (index);
		}else {
			// The confirm window gets the cost and calls UseGoldCallBack only on confirmation.
			WindowManager.Instance.OpenWindow<Window_CW> (WindowName.Window_CW).
				ShowUseGoldConfirm(m_TipConsumeInfo [m_NowMission].m_TipConsumes [index],()=>UseGoldCallBack(index));
		}
	}

	public void Btn_BuyGold()
	{
		WindowManager.Instance.OpenWindow<Window_Store> (WindowName.Window_Store);
		Btn_CloseWindow ();
	}

	private void UseGoldCallBack(int index)
	{
		// Saving first makes later clicks and later level rebuilds treat this hint as free.
		GameDataManager.SaveSetting ("Level" + m_NowMission + "Tip" + index, "1");
		OpenTip (index);
		m_TipItemPool [index].UnLockTip ();
	}
}
