/*
 * Tutorial overlay that covers the screen, marks a target circle through its material and animates
 * a finger toward it. Only input inside that circle reaches the element underneath. InitClick must
 * follow Init and stores the target and the guide type. A tap (type 0) is forwarded with
 * ExecuteEvents, and a drag (type 1) is handed to a ScrollRect found under the pointer. The first
 * forwarded tap, or the end of a forwarded drag, calls Complete, which stops the finger, hides the
 * overlay and runs the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;

public class Guide : MonoBehaviour, IPointerClickHandler,IDragHandler ,IEndDragHandler,IBeginDragHandler
{
    public RectTransform m_FingerTrans;
    internal Image m_FingerImage;

    private RectTransform m_Trans;
    private Material m_Material;


    private float m_TargetRadius = 100;
    private Vector2 m_TargetPos = new Vector2(65, 0);
    private string m_OperationName = null;
    private Action m_FinishCallBack = null;

    private int m_GuideType = 0;

    private ScrollRect m_Scroll = null;

    internal Sequence m_Tweener = null;

    public void Init()
    {
        m_Material = GetComponent<Image>().material;
        m_Trans = GetComponent<RectTransform>();
        m_FingerImage = m_FingerTrans.GetComponent<Image>();
        // The overlay is sized to the full screen so it catches every pointer event outside the
        // target.
        m_Trans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
    }

    /// <summary>
    /// 单击
    /// </summary>
    /// <param name="Pos">目标点击位置</param>
    /// <param name="Radius">目标点击半径</param>
    /// <param name="OperationName">当前支线名称</param>
    /// <param name="FinishCallBack">完成回调</param>
    /// <param name="GuideType">引导类型 0单击  1滑动</param>
    public void InitClick(Vector2 Pos, float Radius, string OperationName,Action FinishCallBack = null, int GuideType = 0)
    {
        transform.SetAsLastSibling();
        m_OperationName = OperationName;
        m_TargetPos = Pos;
        m_TargetRadius = Radius;
        m_Material.SetVector("_Center", Pos);
        // The shader float _Silder is set to 1136 and then tweened to Radius over 0.5 seconds.
        m_Material.SetFloat("_Silder", 1136);
        m_Material.DOFloat(Radius, "_Silder", 0.5f);

        m_GuideType = GuideType;
        m_FinishCallBack = FinishCallBack;
        gameObject.SetActive(true);

        // The finger first moves to a point offset by (10,10) from the target, then moves back and
        // forth between that point and the target until Complete kills its tweens.
        Vector2 StartPos = Pos + new Vector2(10, 10);
        m_FingerImage.color = Color.white;
        m_FingerTrans.DOAnchorPos(StartPos, 0.5f).OnComplete(() =>{
            m_FingerTrans.DOAnchorPos(Pos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        });
      
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(m_GuideType != 0)
        {
            return;
        }
        if (ChargeEventIn(eventData.position))
        {
            PassClickEvent(eventData,ExecuteEvents.pointerClickHandler);
            Complete();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(m_GuideType != 1)
        {
            return;
        }

        if (ChargeEventIn(eventData.position))
        {
            List<RaycastResult> AllHitResult = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, AllHitResult);
            // Index 0 is taken to be this overlay, which InitClick made the last sibling, so index
            // 1 is the element beneath it, the scroll view itself or a child of it.
            m_Scroll = AllHitResult[1].gameObject.GetComponentInParent<ScrollRect>();
            if(m_Scroll == null)
            {
                return;
            }
            // OnInitializePotentialDrag is called before OnBeginDrag, matching the order the
            // EventSystem uses for a real drag.
            m_Scroll.OnInitializePotentialDrag(eventData);
            m_Scroll.OnBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_GuideType != 1)
        {
            return;
        }

        if (m_Scroll!=null)
        {
            m_Scroll.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_GuideType != 1)
        {
            return;
        }

        if (m_Scroll != null)
        {
            m_Scroll.OnEndDrag(eventData);
            // Clearing m_Scroll means a later OnDrag or OnEndDrag without a new qualifying begin
            // does nothing.
            m_Scroll = null;
            Complete();
        }
    }


    /// <summary>
    /// 判断点击是否为目标点击
    /// </summary>
    /// <param name="Pos"></param>
    public bool ChargeEventIn(Vector2 Pos)
    {
        Vector2 localpoint;
        // Uses Camera.main rather than the canvas camera that DragBase uses. With the target at
        // (65,0) and radius 100, a local point at (150,50) is about 98.6 away and counts as
        // inside.
        if(RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Trans, Pos, Camera.main, out localpoint))
        {
            // 当点击时间和目标的距离 大于 目标点的半径   则点击不在目标的区域内
            if(Vector2.Distance(localpoint,m_TargetPos) > m_TargetRadius)
            {
                return false;
            }
            return true;
        }
        return false;
    }


    /// <summary>
    /// 穿透点击事件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="data"></param>
    /// <param name="function"></param>
    public void PassClickEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        List<RaycastResult> AllHitResult = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, AllHitResult);
        ExecuteEvents.Execute(AllHitResult[1].gameObject, data, function);
    }

    /// <summary>
    /// 完成引导
    /// </summary>
    public void Complete()
    {
        m_FingerTrans.DOKill();
        m_Tweener.Kill();
        gameObject.SetActive(false);
        if(m_FinishCallBack != null)
        {
            m_FinishCallBack();
        }
    }
}
