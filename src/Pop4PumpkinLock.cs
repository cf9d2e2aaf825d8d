/*
 * Shows the hammer image once both pumpkin-lock flags are saved: instantly in OpenInit, and
 * animated by Show in LockOpen after the base handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop4PumpkinLock : LockSpriteBase
{
    public Image m_HummerImage;

    protected override void OpenInit()
    {
        base.OpenInit();
        if (GameDataManager.GetOpreationData("OpenM4PumpkinLock1") && GameDataManager.GetOpreationData("OpenM4PumpkinLock2"))
        {
            m_HummerImage.Visiable();
        }
    }

    public override void LockOpen()
    {
        base.LockOpen();
        if (GameDataManager.GetOpreationData("OpenM4PumpkinLock1") && GameDataManager.GetOpreationData("OpenM4PumpkinLock2"))
        {
            m_HummerImage.Show();
        }
    }

}
