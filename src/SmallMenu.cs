/*
 * Shows a pop-up action menu beside the selected list entry and decides which action buttons it
 * holds. Start caches sizes and, half a second later, measures where the corners of a 720x1280
 * reference area fall in world space. Every later position is converted into that reference space
 * before it is compared or placed. Click_OpenMenu reads the entry's IDs, picks a mode's buttons
 * and limit rect, then either waits 0.3 s to show the menu or, on a second click within that
 * window, opens the chat instead. The static self, pID and tID are shared with the action
 * handlers, and Update hides the menu when a press lands outside it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SmallMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so other scripts can reach the menu only after this component has started.
    /// </summary>
    public static SmallMenu self;
    public RectTransform MenuRect;

    /// <summary>
    /// One limit rect per mode; mode 7 reuses the fourth entry, so only indices 0 to 6 are read.
    /// </summary>
    public RectTransform[] RectBottomArray = new RectTransform[7];
    /// <summary>
    /// Indexed in step with SwitchArray; fn_SetMenuMode shows and stacks only the entries whose
    /// flag is set, in index order.
    /// </summary>
    public RectTransform[] ButtonsArray = new RectTransform[11];
    public RectTransform ArrowRect;

    //-----------------------------------

    bool[] SwitchArray;
    /// <summary>
    /// Area the menu must fit into for the current mode; fn_ShowMenus reads its bounds, so
    /// fn_SetMenuMode must run first.
    /// </summary>
    RectTransform CurLimitRect;
    int ButtonHeight;
    int ArrowHeight;
    /// <summary>
    /// Padding above the first and below the last button; CapV is the gap between buttons.
    /// </summary>
    private const int TopBottomHeitht = 12;
    private const int CapV = 10;

    public RectTransform MenuPosHelper;
    /// <summary>
    /// pID and tID come from the clicked entry's Button_ParaIDs and keep their old values when none
    /// is found; the action handlers act on them.
    /// </summary>
    public ulong pID;
    public int eID;
    public int tID;



    // Use this for initialization
    void Start()
    {
        self = this;
        SwitchArray = new bool[11];
        // The layout math assumes every button shares the first button's height.
        ButtonHeight = (int)ButtonsArray[0].sizeDelta.y;
        ArrowHeight = (int)ArrowRect.sizeDelta.y;
        EvtSys = EventSystem.current;
        ClickTolerance_Time = 0;

        StartCoroutine(fn_DelayInit());
    }

    IEnumerator fn_DelayInit()
    {
        // Until this runs, Pos3DMin and ScreenSize3D stay zero, so menu placement and the
        // outside-press check depend on it having finished.
        yield return new WaitForSeconds(0.5f);

        fn_Get3DScreenDate();
    }

    //-----------------------------------

    float ClickTolerance_Time;
    EventSystem EvtSys;
    private const float ClickTimeRange = 0.3f;

    /// <summary>
    /// True while less than 0.3 s has passed since the first click was recorded; 0 in
    /// ClickTolerance_Time means no click is pending.
    /// </summary>
    bool InClickTimeRange()
    {
        return (Time.time - ClickTolerance_Time) < ClickTimeRange;
    }

    public bool fn_GetMenuShow()
    {
        return MenuRect.gameObject.activeSelf;
    }

    public void fn_SetMenuShow(bool show)
    {
        MenuRect.gameObject.SetActive(show);
    }

    //-----------------------------------

    Vector3 Pos3DMin, Pos3DMax, ScreenSize3D;

    /// <summary>
    /// Moves the helper to the reference area's corners, (-360,-640) and (360,640) about its
    /// anchor, and records their world positions, giving the origin and span used by
    /// fn_Pos3DtoScreenPos. The helper is left at the top-right corner.
    /// </summary>
    void fn_Get3DScreenDate()
    {
        //测量座標範圍 P1(-360, -640) to P2(360, 640).
        MenuPosHelper.anchoredPosition = new Vector2(-360, -640);
        Pos3DMin = MenuPosHelper.position;

        MenuPosHelper.anchoredPosition = new Vector2(360, 640);
        Pos3DMax = MenuPosHelper.position;

        ScreenSize3D = Pos3DMax - Pos3DMin;
    }

    void fn_ResetSwitchFalse()
    {
        for (int i = 0; i < SwitchArray.Length; i++)
        {
            SwitchArray[i] = false;
        }
    }

    void fn_SetMenuMode(int ModeId)
    {
        //檢索按鈕ID
        GameObject CurObj = EvtSys.currentSelectedGameObject;
        // The selected object or, failing that, its parent may carry the IDs, so a press on a
        // child graphic still finds the entry.
        Button_ParaIDs argsID = CurObj.GetComponent<Button_ParaIDs>();
        if (argsID == null)
        {
            argsID = CurObj.transform.parent.GetComponent<Button_ParaIDs>();
        }
        if (argsID)
        {
            pID = argsID.pID;
            tID = argsID.ListID;
        }
        Debug.Log("fn_SetMenuMode:  pID:" + pID + "  tID:" + tID);

        // Each case clears all flags, then sets the buttons for that mode; flag 0 is set in every
        // listed mode. A mode not listed keeps the previous flags and limit rect.
        switch (ModeId)
        {
            case 0:
                CurLimitRect = RectBottomArray[0];

                fn_ResetSwitchFalse();
                SwitchArray[0] = true;  //CloseMenu
                SwitchArray[2] = true;  //FriendTalk 所有通用模式皆打開
                break;
            case 1:
                CurLimitRect = RectBottomArray[1];

                fn_ResetSwitchFalse();
                SwitchArray[0] = true;
                SwitchArray[2] = true;
                break;
            case 2:
                CurLimitRect = RectBottomArray[2];

                fn_ResetSwitchFalse();
                SwitchArray[0] = true;
                SwitchArray[2] = true;
                SwitchArray[4] = true;
                SwitchArray[6] = true;
                SwitchArray[7] = true;
                SwitchArray[8] = true;

                break;
            case 3:
                CurLimitRect = RectBottomArray[3];

                fn_ResetSwitchFalse();
                SwitchArray[0] = true;
                SwitchArray[3] = true;

                break;

            case 7:     //對話模式
                CurLimitRect = RectBottomArray[3];

                fn_ResetSwitchFalse();
                SwitchArray[0] = true;
                SwitchArray[2] = true;
                SwitchArray[5] = true;

                break;

            case 4:
                CurLimitRect = RectBottomArray[4];

                fn_ResetSwitchFalse();
                SwitchArray[0] = true;
                SwitchArray[2] = true;
                SwitchArray[5] = true;

                break;

            case 5:     //英雄模式
                CurLimitRect = RectBottomArray[5];

                fn_ResetSwitchFalse();
                SwitchArray[0] = true;
                SwitchArray[1] = true;
                SwitchArray[3] = true;
                SwitchArray[9] = true;

                // eID is taken from the avatar only when the entry had IDs.
                if (argsID)
                {
                    eID = UI.inst.AVATAR.id;
                }

                break;

            case 6:
                CurLimitRect = RectBottomArray[6];

                fn_ResetSwitchFalse();
                SwitchArray[0] = true;
                SwitchArray[10] = true;

                break;
        }

        //repos buttons
        int FixUpCount = 0;
        // Each active button is placed one button height plus a 10-unit gap below the previous
        // one, starting 12 units down. Example: with ButtonHeight 60, three active buttons sit at
        // -12, -82 and -152.
        int VerticalRender = ButtonHeight + CapV;

        // For three active buttons the height set after this loop is 70*3 + 2*12 - 10 = 224,
        // matching the last button's bottom at 152 + 60 plus 12 units of padding.
        for (int i = 0; i < ButtonsArray.Length; i++)
        {
            if (SwitchArray[i])
            {
                ButtonsArray[i].gameObject.SetActive(true);
                ButtonsArray[i].anchoredPosition = new Vector2(0, -(VerticalRender * FixUpCount + TopBottomHeitht));
                FixUpCount++;
            }
            else
            {
                ButtonsArray[i].gameObject.SetActive(false);
            }
        }

        //fix menu size
        MenuRect.sizeDelta = new Vector2(MenuRect.sizeDelta.x, VerticalRender * FixUpCount + TopBottomHeitht * 2 - CapV);
    }

    /// <summary>
    /// Returns the rect's bounds in reference space from its pivot, position and sizeDelta.
    /// Example: pivot (0.5,0.5) and size (200,100) at reference point (360,640) give x 260 to 460
    /// and y 590 to 690.
    /// </summary>
    Rect fn_GetRectRange(RectTransform RefRect)
    {
        Vector2 OrgPos = fn_Pos3DtoScreenPos(RefRect.position);

        Vector2 StartPos = OrgPos - Vector2.Scale(RefRect.pivot, RefRect.sizeDelta);
        Vector2 EndPos = OrgPos + Vector2.Scale((new Vector2(RefRect.pivot.x, 1 - RefRect.pivot.y)), RefRect.sizeDelta);

        return Rect.MinMaxRect(StartPos.x, StartPos.y, EndPos.x, EndPos.y);
    }

    /// <summary>
    /// Mode and IDs are applied on every click, so a double click still sets pID before the chat
    /// opens.
    /// </summary>
    public void Click_OpenMenu(int ModeId)
    {
        fn_SetMenuMode(ModeId);

        // The first click records the time and starts the delayed show. A second click within 0.3
        // s opens the chat and resets the time to 0, which makes the pending coroutine skip
        // showing the menu. A second click after the window, but before the coroutine resets the
        // time, does neither.
        if (ClickTolerance_Time == 0)
        {
            ClickTolerance_Time = Time.time;
            StartCoroutine(IE_WaitTime_ShowMenu());
        }
        else if (InClickTimeRange())
        {
            Click_OpenFriendTalk();
            ClickTolerance_Time = 0;
            return;
        }
    }

    IEnumerator IE_WaitTime_ShowMenu()
    {
        yield return new WaitForSeconds(ClickTimeRange);
        // Still nonzero means no second click arrived during the wait.
        if (ClickTolerance_Time != 0)
        {
            ClickTolerance_Time = 0;
            fn_ShowMenus();
        }
    }

    void fn_ShowMenus()
    {
        //1280 / 720  ->  0.5625f(9 / 16)
        RectTransform CurSel = EvtSys.currentSelectedGameObject.GetComponent<RectTransform>();
        Vector2 ObjCenterOffset = Vector2.Scale(CurSel.sizeDelta, CurSel.pivot) - CurSel.sizeDelta * 0.5f;

        // The entry and the limit rect are both converted into reference space measured from the
        // bottom-left, so the heights below compare the room under and over the entry.
        Vector3 OrgPos = fn_Pos3DtoScreenPos(CurSel.position);
        Rect NewRect = fn_GetRectRange(CurLimitRect);

        //排列垂直位置
        float MenuVRangeSize = MenuRect.sizeDelta.y;
        // Room below the entry down to the limit rect's bottom; Height_MaxUp below is the room above
        // it up to the rect's top.
        float Height_MaxDown = OrgPos.y - NewRect.yMin;
        //如果按鈕處於螢幕中間段 ,搜尋按鈕中心點與菜單(上 / 下)位置
        int ButtonRange = TopBottomHeitht + ButtonHeight / 2;
        // Starting at -1280 turns a top edge measured from the bottom into an offset from the
        // reference area's top. Example: with ButtonHeight 60 (ButtonRange 42) and the entry at y
        // 800 with enough room below, -1280 + 842 = -438. The menu's top then sits 42 above the
        // entry's centre, so the first button's centre lines up with it.
        float cal_VerticalPos = -1280;
        // With room below for half the menu, the menu hangs down from the entry. Otherwise it
        // rests on the limit rect's bottom when there is more room below than above. Failing that,
        // it ends ButtonRange below the entry's centre, so its last button lines up with the
        // entry.
        if (Height_MaxDown > (MenuVRangeSize / 2))
        {
            //按鈕中點接菜單上緣
            cal_VerticalPos += (OrgPos.y + ButtonRange);
        }
        else
        {
            //如果按鈕在螢幕下半側則在菜單按鈕激活範圍,搜尋菜單上下緣螢幕位置
            float Height_MaxUp = NewRect.yMax - OrgPos.y;
            if (Height_MaxDown > Height_MaxUp)
            {
                //按鈕底面貼合菜單下緣
                cal_VerticalPos += NewRect.yMin + MenuVRangeSize;
            }
            else
            {
                //按鈕上面貼合菜單上緣
                cal_VerticalPos += OrgPos.y + MenuVRangeSize - ButtonRange;
            }
        }

        //水平位置
        bool IsKeepOnLeft = OrgPos.x > 360;

        // Centre-to-centre distance is half the entry's width, a 24-unit gap and half the menu's
        // width. Example: an entry at x 500 that is 200 wide, with a 240-wide menu, gives 100 + 24
        // + 120 = 244. Since the entry is right of 360, the menu goes to 256, which is anchored x
        // -104.
        float Cap_H = CurSel.sizeDelta.x / 2 + 24 + MenuRect.sizeDelta.x / 2;
        float cal_HorizontalPos = OrgPos.x + Cap_H * (IsKeepOnLeft ? -1 : 1);

        //Menu Rect position change
        MenuRect.anchoredPosition = new Vector2(cal_HorizontalPos - 360, cal_VerticalPos);

        //箭頭位置(左/右)與方向
        float Arrow_PosH = IsKeepOnLeft ? 88 : -88;
        float Arrow_Rot = IsKeepOnLeft ? 0 : 180;

        // The arrow starts at the entry's position. Its x is then set to +88 when the menu is left
        // of the entry and to -88 when it is right, and it is turned 180 degrees about y in the
        // second case.
        ArrowRect.position = CurSel.position;
        ArrowRect.anchoredPosition = new Vector2(Arrow_PosH, ArrowRect.anchoredPosition.y);
        ArrowRect.eulerAngles = new Vector3(0, Arrow_Rot, 0);

        //顯示
        fn_SetMenuShow(true);
    }

    /// <summary>
    /// Maps a world position into reference units: it takes the offset from Pos3DMin, scales the
    /// measured span to 720 by 1280 and drops z.
    /// </summary>
    Vector3 fn_Pos3DtoScreenPos(Vector3 OrgPos)
    {
        Vector3 CalPos = OrgPos - Pos3DMin;
        CalPos.x = CalPos.x / ScreenSize3D.x * 720;
        CalPos.y = CalPos.y / ScreenSize3D.y * 1280;
        CalPos.z = 0;
        return CalPos;
    }

    /// <summary>
    /// Scales pixel coordinates such as Input.mousePosition into the same 720x1280 space, so a
    /// press can be compared with fn_GetRectRange results.
    /// </summary>
    Vector2 fn_ChangeRealPos2D(Vector2 OrgPos)
    {
        return new Vector2(OrgPos.x / Screen.width * 720, OrgPos.y / Screen.height * 1280);
    }

    //-----------------------------------





    public void Click_ViewPlayerInfo()
    {
        UI.inst.AVATAR.reqPlayerDetailsInfo(pID);
        fn_SetMenuShow(false);
    }

    public void Click_OpenFriendTalk()
    {
        // Reopening the chat that is already current only hides the menu.
        if (UI.inst.AVATAR.curTalkID != pID)
        {
            SendTalks_Friend.self.fn_OpenNewTalk(pID);
        }
        fn_SetMenuShow(false);
    }

    public void Click_reqAddFriend_byID()
    {
        UI.inst.AVATAR.reqAddFriend(pID, string.Empty);
        fn_SetMenuShow(false);
    }

    public void Click_ChallengeFriend()
    {
        // A challenge needs a base hero to be set; otherwise only a localized notice is shown.
        // This handler does not hide the menu in either case.
        if (UI.inst.AVATAR.CurHeroID_Base > 0)
        {
            string fName = UI.inst.AVATAR.fn_GetFriendName(pID);
            UI.inst.AVATAR.reqFreeChallenge(pID, fName);
            ChallengeFriend.self.OpenFrame(1, fName, Localization.Get("IDS_FRIEND_WaitChallenge"));
            Debug.Log("name:" + fName + "  pID:" + pID);
        }
        else
        {
            DnyamicInfoManager.self.fn_AddShowDnyInfo(Localization.Get("IDS_DNYINFO_MustSetHero"));
        }
    }

    public void Click_OpenBreakWindow()
    {
        // tID is used as an index into the friend list, so it must be the ListID of the entry that
        // opened the menu.
        string fName = UI.inst.AVATAR.FriendList_Info[tID].name;
        MainSound.self.fn_PlayEffectSound(MainSound.self.Sound_Dong, true);
        SendTalks_Friend.self.fn_OpenBreakWindow(fName);
        fn_SetMenuShow(false);
    }

    public void Click_BreakFriend()
    {
        UI.inst.AVATAR.reqRemoveFriend(pID);
        fn_SetMenuShow(false);
    }

    //-----------------------------------

    void fn_CheckCancelMenu()
    {
        // A primary press with at most one touch, while the menu is shown, closes the menu when it
        // lands outside its bounds; presses inside are left to the buttons.
        if (Input.GetMouseButtonDown(0) && Input.touchCount <= 1 && MenuRect.gameObject.activeSelf)
        {
            Vector2 AxisPos = fn_ChangeRealPos2D(Input.mousePosition);
            Rect MenuRange = fn_GetRectRange(MenuRect);
            if (AxisPos.x < MenuRange.xMin || AxisPos.y < MenuRange.yMin || AxisPos.x > MenuRange.xMax || AxisPos.y > MenuRange.yMax)
            {
                fn_SetMenuShow(false);
            }
        }
    }

    //-----------------------------------

    void Update()
    {
        // Checked every frame so that presses outside the menu dismiss it.
        fn_CheckCancelMenu();
    }
}
