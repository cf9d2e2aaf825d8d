/*
 * Shared enums, a load callback delegate and a notification record used across the game.
 */
using UnityEngine;

//窗口名
public enum WindowName {
    /// <summary>
    /// WindowBase keeps one of these as its fixed name.
    /// </summary>
    Window_Start,
    Window_Bag,
    Window_Tips,
    Window_Chat,
    Window_CW,
    Window_Common,
    Window_Setting,
    Window_Store,
    Window_Pause,
	Window_Aprise,
	Window_Anim
}

// 资源名（包名）
public enum AssetBundleNames
{
	gamedatas,
	textures,
	prefabs,
	sounds,
	others
}

// 文本ID
public enum TextID
{
	/// <summary>
	/// Values after Language count up from 100, so TipTitle is 123; buttons restart at 200, so
	/// BtnBackToStart is 211.
	/// </summary>
	Language=100,
	SettingTitle,
	PurchaseSuccess,
	PurchaseFailed,
	TrapedTitle,
	UseGoldContent,
	AdRewardGold,
	AdEnough,
	AdNotReady,
	SkipContent,
	RewardGold,
	GoldNotEnough,
	ConnectionFailedTitle,
	ConnectionFailedContent,
	CongratulationTitle,
	CongratulationContent,
	RestoreSuccess,
	RestoreFailed,
	ApriseContent,
	LanguageTitle,
	SoundTitle,
	StoreTitle,
	DeleteSaveContent,
	TipTitle,
	BtnRestorePurchase =200,
	BtnRemoveAd,
	BtnYes,
	BtnCancel,
	BtnBuyGold,
	BtnFreeGold,
	BtnGetGold,
	BtnWatchAd,
	BtnSkip,
	BtnAppraise,
	BtnRestry,
	BtnBackToStart
}

// 声音
public enum SoundName{
	bgm1,
	bgm2,
	bgm3,
	bgm4,
	bgm5,
	button,
	pickup
}

// 物品类型
public enum ItemType
{
	Normal,
	BagPop,
	Tip,
	Combi,
	Split
}

// 丢失方向
public enum CursorDirection
{
	Down,
	Up,
	Left,
	Right
}

// 关卡名
public enum MissionName
{
	/// <summary>
	/// Window_Tips casts the current mission to int (Mission1 is 0) to index per-level hint data,
	/// so this order must match that data's entry order.
	/// </summary>
	Mission1,
	Mission2,
	Mission3,
	Mission4,
	Mission5,
	Mission_HallUI
}

// 语言（LanguageText的列）
public enum Language
{
	Chinese = 1,
	English,
	German,
	Russian,
	French,
	Japanese,
	Korean
}

// 图片文本ID
public enum SpriteTextId
{
}

// 文本ID（以成员名查找）
public enum t_EnumID
{
	LanguageSpecialOfferItem
}

// 角色名
public enum ChacaterName
{
}

// IAP类型
public enum IAPTYPE
{
	GoogleAndIos,
	AiBei
}

// 爱贝测试ID
public enum AiBeiIAPTestProdouctID
{
	/// <summary>
	/// Starts at 1, so WARES_ID_5 is 5.
	/// </summary>
	WARES_ID_1 = 1,
	WARES_ID_2,
	WARES_ID_3,
	WARES_ID_4,
	WARES_ID_5,
}

// 通知枚举名
public enum NotificationName
{
	RefreshGlod,
	RefreshLanguage
}

// 窗口最大渲染深度
public enum Depth{
	Down,
	Mid,
	Top
}

// 帧播放类型
public enum PlayFrameType{
	Forward,
	PingPong
}

// 帧播放结束时类型
public enum PlayFrameEndType
{
	None,
	Disable,
	Destroy
}

// 资源加载完成回调
public delegate void LoadFinishCallBack(Object Asset);

// 在没有多播的情况下，安全的通知中心
public struct NotCenterStruct{
	// 注册的对象
	public object regTaget;
	// 最终调用
	public System.Action<object> action;
}
