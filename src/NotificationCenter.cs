/*
 * Provides a lazily created, app-wide event hub that maps each NotificationName, by its enum
 * string, to a list of observer actions tagged with their owner. DoNotificationCenter invokes
 * every action registered under a name, passing the optional argument. RemoveObserver strips all
 * entries of one owner across all names, which is why owners such as StoreItem call it when
 * destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
    private static NotificationCenter m_Instance;

    public static NotificationCenter Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new NotificationCenter();
            }

            return m_Instance;
        }
    }

    private Dictionary<string, List<NotCenterStruct>> notifyDic = new Dictionary<string, List<NotCenterStruct>>();

    /// <summary>
    /// Adding the same action twice registers it twice, and it then runs twice per broadcast.
    /// </summary>
    public void addObserver(Action<object> action, object regTaget, NotificationName enumName)//添加电台
    {
        string transName = enumName.ToString();
        NotCenterStruct notCenterStruct = new NotCenterStruct();
        notCenterStruct.regTaget = regTaget;
        notCenterStruct.action = action;
        if (notifyDic.ContainsKey(transName))
        {
            notifyDic[transName].Add(notCenterStruct);
        }
        else
        {
            List<NotCenterStruct> defaultList = new List<NotCenterStruct>();
            defaultList.Add(notCenterStruct);
            notifyDic.Add(transName, defaultList);
        }
    }

    public void RemoveObserver(object regTaget)//销毁电台，可选择
    {
        foreach (KeyValuePair<string, List<NotCenterStruct>> keyValue in notifyDic)
        {
            List<NotCenterStruct> notCenterStructs = keyValue.Value;
            // Walks backwards so that RemoveAt does not shift entries still to be checked; owners
            // are compared by reference.
            for (int i = notCenterStructs.Count - 1; i >= 0; i--)
            {
                if (notCenterStructs[i].regTaget == regTaget)
                {
                    notCenterStructs.RemoveAt(i);
                }
            }
        }
    }

    public void DoNotificationCenter(NotificationName enumName, object args = null)//广播者,传送属性
    {
        string transName = enumName.ToString();
        if (notifyDic.ContainsKey(transName))
        {
            notifyDic[transName].ForEach(listener =>
            {
                listener.action(args);
            });
        }
    }
}
