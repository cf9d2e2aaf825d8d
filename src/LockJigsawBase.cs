/*
 * Implements a jigsaw lock fed from the bag. Btn_SetPart takes the selected bag item whose name
 * starts with m_PartName and reads the number after that prefix as a 1-based part index. It then
 * saves that the part was placed, uses up the item, and shows that part's trigger on top.
 * ChargeCorrect calls LockOpen once every JigsawPart reports m_Complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockJigsawBase : LockBase
{
    public JigsawPart[] m_Parts;
    public string m_PartName;
    public bool m_NeedSetAll;
    protected Window_Bag m_Bag;
    public override void Init(params string[] paramter)
    {
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_Parts.Length; i++)
        {
            m_Parts[i].Init();
        }
        base.Init(paramter);
    }
    public void Btn_SetPart()
    {
        if (m_Bag.m_SelectedItem != null && m_Bag.m_SelectedItem.m_Info.m_ItemName.StartsWith(m_PartName))
        {
            // Strips the prefix and converts the rest to a 0-based index. For example, with
            // m_PartName "Piece", item "Piece3" selects m_Parts[2].
            int key = int.Parse(m_Bag.m_SelectedItem.m_Info.m_ItemName.Replace(m_PartName, string.Empty)) - 1;
            // The save key joins "Set", this object's name and the part's name, giving one saved
            // flag per placed part.
            GameDataManager.SaveOperationData("Set" + gameObject.name + m_Parts[key].name);

            m_Bag.UseItem(true);

            m_Parts[key].m_Trigger.Show(true);
            m_Parts[key].m_trans.SetAsLastSibling();
        }
    }

    public void ChargeCorrect()
    {
        for (int i = 0; i < m_Parts.Length; i++)
        {
            if (m_Parts[i].m_Complete == false)
            {
                return;
            }
        }
        GameDataManager.SaveOperationData(m_OpreationName);
        LockOpen();
    }
}
