/*
 * Runs a scrolling column of BagItem slots that gain items through GetItem and lose them through
 * RemoveItem, with each change written to GameDataManager unless saving is turned off. SelectItem
 * keeps m_SelectedItem and m_LastItemSelect, which together drive a large preview image. Two Combi
 * items that form a recipe in m_CombiInfos, or one Split item in m_SplitInfos, are then turned
 * into new items by Btn_BigIconClick. m_ItemCount counts filled slots, and past six of them adding
 * and removing items move the column by one row per extra item.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 组合/拆解信息
/// </summary>
[System.Serializable]
public class CSInfo
{
    /// <summary>
    /// Recipe inputs by item name. A split recipe uses only m_Part1Name, and an empty m_Part2Name
    /// makes Btn_BigIconClick remove just the selected item, ignoring both Destroy flags.
    /// </summary>
    public string m_Part1Name;
    public string m_Part2Name;

    /// <summary>
    /// Names of the items the recipe gives; Btn_BigIconClick adds them in order and selects the
    /// first, so it needs at least one entry.
    /// </summary>
    public string[] m_CombiName;
    /// <summary>
    /// For two-part recipes, whether the slot matching m_Part1Name (and below, m_Part2Name) is
    /// removed when the recipe is used.
    /// </summary>
    public bool m_Destroy1 = true;
    public bool m_Destroy2 = true;
}

public class Window_Bag : WindowBase
{
    /// <summary>
    /// Highlighted slot, or null when nothing is selected; UseItem and Btn_BigIconClick read it
    /// directly, so they need a selection.
    /// </summary>
    public BagItem m_SelectedItem { get; private set; }

    public CSInfo[] m_CombiInfos;

    public CSInfo[] m_SplitInfos;

    public Image m_CSBg;
    // 卡片图片
    public Image m_CSIcon;
    
    public ScrollRect m_ScroolRect;
    // 物品上下滑动的值
    public RectTransform m_VerticalTrans;
    // 背包内的物品预制件
    public GameObject m_BagItemPrefab;

    // 飞行拿起物品贴图栈
    private Stack<Image> m_FloatingImageStack = new Stack<Image>();
    // 所有存放物品的物品对象
    private List<BagItem> m_ItemList = new List<BagItem>();
    // 上一个被选中的物品对象
    private BagItem m_LastItemSelect;

    // 一页显示数量
    private const int ItemCount = 6;
    // 物品数量
    private int m_ItemCount;
    // 物品的间距
    private int m_ItemSpacing;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // Height of one row: prefab height plus layout spacing, e.g. 100 + 20 = 120, used to turn
        // a count of extra items into a scroll offset.
        m_ItemSpacing = (int)((m_BagItemPrefab.transform as RectTransform).sizeDelta.y + m_VerticalTrans.GetComponent<VerticalLayoutGroup>().spacing);
        // Six empty slots are made up front, so the first page shows six slots even when the bag
        // is empty.
        for (int i = 0; i < ItemCount; i++)
            AddItem();

        ResetBagInfo();
    }

    /// <summary>
    /// 加载GameData.CacheData到背包中
    /// 用于加载游戏数据
    /// </summary>
    public void ResetBagInfo()
    {
        // Empties the slots and resets the count, then refills from saved bag data; passing false,
        // false means loading neither rewrites the save nor plays the fly-in.
        Clear();
        for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
        {
            ItemInfo info = GameDataManager.GetItemInfo(GameDataManager.m_BagData[i]);
            GetItem(info, false, false);
        }
    }

    /// <summary>
    /// 背包物品被选择
    /// </summary>
    /// <param name="Item"></param>
    public void SelectItem(BagItem Item)
    {
        ItemInfo info = Item.m_Info;

        // First click: Combi and Split items with a large sprite open the preview and are
        // remembered as the first half of a pair. Tip items open the preview, BagPop items open
        // their pop-up, and any other type is only highlighted.
        if (m_SelectedItem == null)
        {
            if (info.m_ItemType == ItemType.Combi || info.m_ItemType == ItemType.Split)
            {

                // The slot is stored after OpenBig, because OpenBig clears m_LastItemSelect.
                if (info.m_BigSprite != null)
                {
                    // 打开大图
                    OpenBig(info);
                    // 记录该物品
                    m_LastItemSelect = Item;
                }
            }
            else if (info.m_ItemType == ItemType.Tip)
            {
                OpenBig(info);
            }
            else if(info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(Item.m_Info);
            }
        }
        // 有物品被选中
        else
        {
            // A slot is already highlighted, and it is un-highlighted first in every case.
            m_SelectedItem.UnSelect();
            // 取消选择
            if (m_SelectedItem == Item)
            {
                // Clicking the same slot again toggles it off, closing the preview or pop-up it
                // opened.
                if (m_CSIcon.enabled)
                {
                    CloseBig();
                }
                else if(m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                {
                    MissionManager.Instance.ClosePop();
                }
                m_SelectedItem = null;
                return;
            }
            if (info.m_ItemType == ItemType.Tip)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.Split)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.Combi)
            {
                if (info.m_BigSprite != null)
                {
                    // A second Combi item that forms a recipe with the remembered one leaves the
                    // preview and the remembered slot as they are, so that Btn_BigIconClick can
                    // combine the pair; one that does not form a recipe replaces both.
                    if (m_LastItemSelect == null || !ContaionCombiInfo(m_LastItemSelect.m_Info, info))
                    {
                        OpenBig(info);
                        m_LastItemSelect = Item;
                    }
                }
            }
            else if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(info);
            }
            else if(m_CSIcon.enabled)
            {
                CloseBig();
            }
        }
        // Every path except the toggle-off return ends with the clicked slot highlighted.
        m_SelectedItem = Item;
        m_SelectedItem.Select();
    }

    /// <summary>
    /// 获得物品
    /// </summary>
    /// <param name="Info"></param>
    public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SaveData = true)
    {
        if (SaveData)
        {
            GameDataManager.SaveGetBagData(Info.m_ItemName);
        }

        m_ItemCount++;
        // Slot choice: an empty visible slot first, then an empty hidden one left by RemoveItem,
        // and only then a new slot.
        BagItem item = m_ItemList.Find((BagItem a) => { return a.m_Info == null && a.gameObject.activeInHierarchy; });
        // 查找是否有false的Item
        if (item == null)
        {
            item = m_ItemList.Find((BagItem a) => { return a.m_Info == null; });
        }

        // 新增Item
        if (item == null)
        {
            item = AddItem();
        }
        item.Refresh(Info);

        Sort();

        // The count already includes this item. With spacing 120 and 8 items, offsetY = 120 * (8 -
        // 6) = 240. Movement stays Clamped during the 0.1 s tween and returns to Elastic after it,
        // and killing earlier tweens keeps two moves from overlapping.
        if (m_ItemCount > ItemCount)
        {
            m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
            int offsetY = m_ItemSpacing * (m_ItemCount - ItemCount);
            DOTween.Kill(m_VerticalTrans);
            m_VerticalTrans.DOAnchorPosY(offsetY, 0.1f).OnComplete(()=> {
                m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
            });
        }

        // A picked-up item plays a sound and, after DelayStart's delay, flies from the pointer to
        // its slot; its icon shows only when the flight ends.
        if (Floating)
        {
            SoundManager.Instance.PlayEffect(SoundName.pickup);
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                FloatingImage(item);
            });            
        }
        else
        {
            item.m_Icon.enabled = true;
        }
        return item;
    }

    /// <summary>
    /// 背包中物品使用
    /// </summary>
    public void UseItem(bool Destroy = true)
    {
        // With Destroy false, the item stays in the bag and is only deselected.
        m_SelectedItem.UnSelect();
        if (Destroy)
        {
            RemoveItem(m_SelectedItem);
            Sort();
        }

        m_SelectedItem = null;
    }

    /// <summary>
    /// 判断物品是否已被选中
    /// </summary>
    /// <param name="name">物品的名字</param>
    public bool IsSelect(string name)
    {
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 取得某个IetmInfo对应的BagItem对象
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool GetItem(string name, out BagItem item)
    {
        item = m_ItemList.Find((BagItem a) => { return a.m_Info != null && a.m_Info.m_ItemName.Equals(name); });
        return item == null ? false : true;
    }

    /// <summary>
    /// 判断背包中是否有某个名字的物品
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool HasItem(string name)
    {
        BagItem item = m_ItemList.Find((BagItem a) => { return a.m_Info != null && a.m_Info.m_ItemName.Equals(name); });
        return item == null ? false : true;
    }

    /// <summary>
    /// 删除某个名字的BagItem对象
    /// </summary>
    /// <param name="name"></param>
    public void DeleteItem(string name)
    {
        BagItem item;
        if (GetItem(name, out item))
        {
            // Deselects first, so m_SelectedItem never points at a slot that has just been
            // emptied.
            if (m_SelectedItem == item)
            {
                item.UnSelect();
                m_SelectedItem = null;
            }
            RemoveItem(item);

            Sort();
        }
    }
    /// <summary>
    /// 排序，将都没有被初始化的放在背包排序的最后
    /// </summary>
    public void Sort()
    {
        // Each empty slot moves to the end in list order, so filled slots keep their relative
        // order and all empty ones trail them. Only sibling order changes; m_ItemList keeps its
        // own order.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info == null)
            {
                m_ItemList[i].transform.SetAsLastSibling();
            }
        }
    }

    /// <summary>
    /// 清除给定信息
    /// </summary>
    public void Clear()
    {
        // CloseBig also deselects and forgets the remembered pair item. Emptied slots stay in
        // m_ItemList for reuse by GetItem.
        CloseBig();
        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }

        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info != null)
                m_ItemList[i].Clear();
        }

        m_ItemCount = 0;
    }

    /// <summary>
    /// 添加物品
    /// </summary>
    private BagItem AddItem()
    {
        // 添加
        Transform item = GameObject.Instantiate(m_BagItemPrefab).transform;
        item.SetParent(m_VerticalTrans, false);
        // 初始化
        BagItem bagItem = item.GetComponent<BagItem>();
        bagItem.Init(this);
        m_ItemList.Add(bagItem);

        return bagItem;
    }

    /// <summary>
    /// 飞行拿起物品
    /// </summary>
    /// <param name="Item"></param>
    private void FloatingImage(BagItem Item)
    {
        Image image;
        // Floating images are pooled: one is taken from the stack if any are there. Otherwise one
        // is made, parented to this window and set to ignore raycasts so it does not catch clicks.
        if (m_FloatingImageStack.Count > 0)
        {
            image = m_FloatingImageStack.Pop();
        }
        else
        {
            image = new GameObject("Floating", new System.Type[] { typeof(Image) }).GetComponent<Image>();
            image.raycastTarget = false;
            image.transform.SetParent(transform, false);
        }
        image.sprite = Item.m_Info.m_Sprite;
        image.enabled = true;
        RectTransform trans = image.rectTransform;
        // Starts at the pointer, converted from screen to world space with the main camera, and
        // reaches the slot icon in 0.4 s. The slot icon then shows, and the image hides and goes
        // back to the pool.
        image.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        trans.DOMove(Item.m_IconTrans.position, 0.4f).OnComplete(() =>
        {
            Item.m_Icon.enabled = true;
            image.enabled = false;
            m_FloatingImageStack.Push(image);
        });
    }

    /// <summary>
    /// 移除某个物品
    /// </summary>
    /// <param name="Item"></param>
    private void RemoveItem(BagItem Item)
    {
        // 使用某个物品
        GameDataManager.SaveUseBagData(Item.m_Info.m_ItemName);
        m_ItemCount--;
        Item.Clear();

        // The emptied slot is hidden, and the column moved, only while six or more items remain.
        // This keeps max(6, item count) slots visible: going from 7 to 6 items hides the slot at
        // offset 0, while going from 6 to 5 keeps six slots showing, one of them empty.
        if (m_ItemCount >= ItemCount)
        {
            Item.gameObject.SetActive(false);
            m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
            int offsetY = m_ItemSpacing * (m_ItemCount - ItemCount);
            DOTween.Kill(m_VerticalTrans);
            m_VerticalTrans.DOAnchorPosY(offsetY, 0.1f).OnComplete(()=> {
                m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
            });
        }
    }

    private void OpenBagPop(ItemInfo info)
    {
        // Hides the preview but keeps the selection.
        if (m_CSIcon.enabled)
        {
            m_CSIcon.sprite = null;
            m_CSIcon.enabled = m_CSBg.enabled = false;
        }

        MissionManager.Instance.OpenBagPop(info.m_ItemName);
    }

    public void CloseBagPop(string ItemName)
    {
        if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
        {
            m_SelectedItem.UnSelect();
            m_SelectedItem = null;
        }
    }

    /// <summary>
    /// 展示大图
    /// </summary>
    /// <param name="Info"></param>
    private void OpenBig(ItemInfo Info)
    {
        // Opening a preview drops the remembered pair item; callers that need it set it again
        // afterwards.
        m_LastItemSelect = null;
        m_CSIcon.sprite = Info.m_BigSprite;
        m_CSIcon.SetNativeSize();
        m_CSIcon.enabled = m_CSBg.enabled = true;
    }

    /// <summary>
    /// 关闭大图
    /// </summary>
    private void CloseBig()
    {
        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }
        m_SelectedItem = m_LastItemSelect = null;
        m_CSIcon.sprite = null;
        m_CSIcon.enabled = m_CSBg.enabled = false;
    }

    private bool ContaionCombiInfo(ItemInfo last, ItemInfo now)
    {
        // Order does not matter: the pair fits whether the remembered item is the first part or
        // the second.
        for (int i = 0; i < m_CombiInfos.Length; i++)
        {
            if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
            {
                return true;
            }
            if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
            {
                return true;
            }
        }
        return false;
    }

    private bool GetCSInfo(out CSInfo CSInfo)
    {
        CSInfo = null;

        // Combi looks up the pair of m_LastItemSelect and the selected item in either order, and
        // Split looks up the selected item as m_Part1Name alone. The first match wins; no match
        // logs a warning and returns false.
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Combi)
        {
            for (int i = 0; i < m_CombiInfos.Length; i++)
            {
                if ((m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                    || (m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName)))
                {
                    CSInfo = m_CombiInfos[i];
                    break;
                }
            }
        }
        else if (m_SelectedItem.m_Info.m_ItemType == ItemType.Split)
        {
            for (int i = 0; i < m_SplitInfos.Length; i++)
            {
                if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_SplitInfos[i];
                    break;
                }
            }
        }
        if (CSInfo != null)
        {
            return true;
        }

        Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
        return false;
    }

    /// <summary>
    /// 点击大图按钮
    /// </summary>
    public void Btn_BigIconClick()
    {
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip) { return; }// 如果选的是钻石那么不进入 

        // With no remembered item, the selected one stands in for it, so a single Split item can
        // be used alone.
        if (m_LastItemSelect == null)
        {
            m_LastItemSelect = m_SelectedItem;
        }

        CSInfo CSInfo;
        if (!GetCSInfo(out CSInfo)) { return; }

        #region 组合/拆解中选中的卡片的移除
        if (string.IsNullOrEmpty(CSInfo.m_Part2Name))
        {
            RemoveItem(m_SelectedItem);
        }
        else
        {
            BagItem Item1, Item2;
            // Maps the two slots to recipe parts by name, so each Destroy flag hits the right slot
            // whichever one was clicked first.
            if (m_SelectedItem.m_Info.m_ItemName.Equals(CSInfo.m_Part1Name))
            {
                Item1 = m_SelectedItem;
                Item2 = m_LastItemSelect;
            }
            else
            {
                Item1 = m_LastItemSelect;
                Item2 = m_SelectedItem;
            }

            if (CSInfo.m_Destroy1)
            {
                RemoveItem(Item1);
            }
            if (CSInfo.m_Destroy2)
            {
                RemoveItem(Item2);
            }
        }
        #endregion
        
        ItemInfo[] infos = new ItemInfo[CSInfo.m_CombiName.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            infos[i] = GameDataManager.GetItemInfo(CSInfo.m_CombiName[i]);
        }

        // Moves the freshly emptied slots behind the filled ones before the results are added.
        Sort();// 对物品Image进行排序

        BagItem BagItem = GetItem(infos[0], true, true);
        for (int i = 1; i < infos.Length; i++)
        {
            GetItem(infos[i], true, true);
        }

        #region 该该组合/拆解之后取得的该选择的物品
        // CloseBig clears the selection and preview; the first result then becomes the highlighted
        // slot, with no pair remembered.
        CloseBig();
        // 根据组合与合并来更改取得的物品
        m_LastItemSelect = null;
        m_SelectedItem = BagItem;
        m_SelectedItem.Select();
        #endregion
    }

    public void Btn_CloseBig()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        CloseBig();
    }
}
