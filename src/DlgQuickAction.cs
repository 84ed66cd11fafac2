/*
 * Shows the panel for the current quick action by activating the one configured object whose type
 * matches it and handing that object to the action to fill. The put-on button finishes the action
 * with true and the back button finishes it with false. The manager's counter is paused while the
 * panel is disabled and resumed when it is enabled.
 */
using UnityEngine;

public class DlgQuickAction : DlgPanel
{
    public DlgButton PutOnBtn;
    public UILabel TitleLabel;
    public UILabel BtnLabel;
    public ActionObj[] ActionObjs = new ActionObj[9] ;

    [System.Serializable]
    public class ActionObj
    {
        public UEQuickActionMan.ActionType type;
        public GameObject obj;
    }

    public override void OnInit()
    {
        base.OnInit();
        if(PutOnBtn!=null)
        {
            PutOnBtn.SetOnClickCallback(PutOnBtnOnClick);
        }
    }

    public void Init(UEQuickActionBase curAction)
    {
        if (BackButton != null)
        {
            // The back button is visible only from host level 30 upward.
            BackButton.Show(UEGlobal.GetHostPlayerLevel() >= 30);
        }

        if(ActionObjs == null)
        {
            return;
        }
        //隐藏
        for (int i = 0; i < ActionObjs.Length; i++)
        {
            if(ActionObjs[i]!=null&&ActionObjs[i].obj!=null)
            {
                ActionObjs[i].obj.SetActive(false);
            }
        }

        //打开一个
        int index = (int)curAction.type;
        // The enum value serves as a fallback index, so if no slot's type matches, type value 3
        // would use slot 3; values out of range show nothing.
        for (int i = 0; i < ActionObjs.Length;i++ )
        {
            if (ActionObjs[i] != null && curAction.type == ActionObjs[i].type)
            {
                index = i;
                break;
            }
        }
        if(index>=0&&index<ActionObjs.Length)
        {
            ActionObj actionObj = ActionObjs[index];
            if(actionObj!=null)
            {
                if(TitleLabel!=null)
                {
                    // Keys are built from the type's enum name, e.g. QUICK_ACTION_TITLE_ followed
                    // by that name.
                    TitleLabel.text = UEGlobal.GetString("QUICK_ACTION_TITLE_" + curAction.type);
                }
                if (BtnLabel != null)
                {
                    BtnLabel.text = UEGlobal.GetString("QUICK_ACTION_BTN_" + curAction.type);
                }
                if (actionObj.obj != null)
                {
                    actionObj.obj.SetActive(true);
                    curAction.SetContent(actionObj.obj);
                }
            }
        }
    }

    void PutOnBtnOnClick()
    {
        if(UEGlobal.GetQuickActionMan()!=null)
        {
            UEGlobal.GetQuickActionMan().FinishCurAction(true);
        }
    }

    protected override void BackButtonOnClick()
    {
        if (UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().FinishCurAction(false);
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        if(UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().PauseCounter(false);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().PauseCounter(true);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the references, so a later Init call returns early after destruction.
        ActionObjs = null;
    }
}
