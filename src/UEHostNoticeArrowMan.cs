/*
 * Draws arrows at the screen edge pointing to off-screen objects: the selected target, hostile
 * NPCs targeting the host, bosses among them, and team members. Init opens the DlgNoticeArrow
 * dialog and hides its template objects. Tick does nothing until Init has set the host. Each Tick
 * hides every list arrow, reassigns each NoticeArrow slot's tracked object, destroys up to three
 * empty slots per list and then positions all arrows. UI cells are cloned from the templates only
 * when a slot first needs drawing. Release destroys the cells of the three lists.
 */
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

public class UEHostNoticeArrowMan {
    /// <summary>
    /// Pairs a tracked object with its UI cell; a null _obj means the slot has nothing to point at
    /// this frame.
    /// </summary>
    public class NoticeArrow
    {
        public DlgNoticeArrowCell _noticeCellUI;
        public UEObject _obj;

        public NoticeArrow() {}

        public void Show()
        {
            // Show needs both a tracked object and a cell.
            if (_obj != null && _noticeCellUI != null)
            {
                _noticeCellUI.Show();
            }
        }

        public void Hide()
        {
            if (_noticeCellUI != null)
            {
                _noticeCellUI.Hide();
            }
            // Hiding also drops the tracked object, so a hidden slot stays empty until Tick
            // reassigns it.
            _obj = null;
        }

        /// <summary>
        /// Destroy removes the cell's GameObject and clears the tracked object.
        /// </summary>
        public void Destroy()
        {
            if (_noticeCellUI != null)
            {
                UEMonoTools.Destroy(_noticeCellUI.gameObject, false);
            }
            _obj = null;
        }
    }


    public enum ArrowType
    {
        TARGET = 0,
        ENEMY = 1,
        ENEMY_BOSS = 2,
        TEAM_MEMBER = 3,
    }

    /// <summary>
    /// The dialog supplies the templates and the anchor root; each arrow is a clone of one
    /// template.
    /// </summary>
    private DlgNoticeArrow _arrowPanel;

    private GameObject _arrowTargetUIObj;

    private GameObject _arrowEnmeyUIObj;

    private GameObject _arrowTeamUIObj;

    private GameObject _arrowEnmeyBossUIObj;

    private NoticeArrow _targetNoticeArrow = new NoticeArrow();
    private List<NoticeArrow> _enemyArrow = new List<NoticeArrow>();
    private List<NoticeArrow> _enemyBossArrow = new List<NoticeArrow>();
    private List<NoticeArrow> _teamMemberArrow = new List<NoticeArrow>();

    private UEHostPlayer mHostPlayer;

    /// <summary>
    /// Scratch lists are reused across ticks and cleared before each scan.
    /// </summary>
    private List<UENPC> tempEnemyList = new List<UENPC>();
    private List<UENPC> tempEnemyBossList = new List<UENPC>();

    private List<NoticeArrow> deleteArrowList = new List<NoticeArrow>();

    public UEHostNoticeArrowMan() { }

    public void Init(UEHostPlayer host)
    {
        mHostPlayer = host;

        _arrowPanel = UEGlobal.GetUIMan().OpenDialog<DlgNoticeArrow>(false);

        _arrowTargetUIObj = _arrowPanel._targetArrow;
        // The templates themselves stay hidden, so only clones appear on screen.
        _arrowTargetUIObj.SetActive(false);

        _arrowEnmeyUIObj = _arrowPanel._enemyArrow;
        _arrowEnmeyUIObj.SetActive(false);

        _arrowTeamUIObj = _arrowPanel._teamMemArrow;
        _arrowTeamUIObj.SetActive(false);

        _arrowEnmeyBossUIObj = _arrowPanel._enemyBossArrow;
        _arrowEnmeyBossUIObj.SetActive(false);
    }

    public void Tick()
    {
        if (mHostPlayer == null) return;

        // 目标
        UEObject selectObj = UEGlobal.GetObject(mHostPlayer.GetSelTarget());
        // The target arrow gets its object only while the target is off-screen; otherwise Hide
        // clears it.
        if(selectObj != null && !selectObj.IsInViewFrustum())
        {
            _targetNoticeArrow._obj = selectObj;
        }
        else
        {
            _targetNoticeArrow.Hide();
        }

        // 刷新显示列表
        for(int i = 0; i < _enemyArrow.Count; i++)
        {
            _enemyArrow[i].Hide();
        }
        for (int i = 0; i < _teamMemberArrow.Count; i++)
        {
            _teamMemberArrow[i].Hide();
        }
        for (int i = 0; i < _enemyBossArrow.Count; i++)
        {
            _enemyBossArrow[i].Hide();
        }

        tempEnemyList.Clear();
        tempEnemyBossList.Clear();
        deleteArrowList.Clear();
        // 敌对
        if (UEGlobal.GetNPCMan() != null)
        {
            Dictionary<long, UENPC> npcDict = UEGlobal.GetNPCMan().GetNpcDict();
            if (npcDict != null)
            {
                // 敌对
                Dictionary<long, UENPC>.Enumerator iter = npcDict.GetEnumerator();
                while (iter.MoveNext())
                {
                    UENPC npc = iter.Current.Value;
                    // An NPC qualifies only if it is alive, selectable, not the host's own
                    // selection (the target arrow already covers that), and targeting the host.
                    if (npc != null && !npc.IsDead() && npc.NID != mHostPlayer.GetSelTarget() && npc.CanSelect()
                        && npc.GetSelTarget() == mHostPlayer.CID)
                    {
                        if (mHostPlayer.IsEnemyNPC(npc) && !npc.IsInViewFrustum())
                        {
                            //boss
                            if (npc.IsBoss())
                            {
                                tempEnemyBossList.Add(npc);
                            }
                            else
                            {
                                // Regular enemies are capped at 5 per tick, while bosses have no
                                // cap.
                                if (tempEnemyList.Count < 5)
                                { 
                                    tempEnemyList.Add(npc);
                                }
                            }
                        }
                    }
                }


                if (tempEnemyBossList.Count > 0)
                {
                    for (int i = 0; i < tempEnemyBossList.Count; i++)
                    {
                        // Slots are reused by index and new ones are appended only when there are
                        // more NPCs than slots.
                        if (i >= _enemyBossArrow.Count)
                        {
                            NoticeArrow arrow = new NoticeArrow();
                            arrow._obj = tempEnemyBossList[i];
                            _enemyBossArrow.Add(arrow);
                        }
                        else
                        {
                            _enemyBossArrow[i]._obj = tempEnemyBossList[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _enemyBossArrow.Count; i++)
                    {
                        _enemyBossArrow[i]._obj = null;
                    }
                }


                if (tempEnemyList.Count > 0)
                {
                    for (int i = 0; i < tempEnemyList.Count; i++)
                    {
                        if (i >= _enemyArrow.Count)
                        {
                            NoticeArrow arrow = new NoticeArrow();
                            arrow._obj = tempEnemyList[i];
                            _enemyArrow.Add(arrow);
                        }
                        else
                        {
                            _enemyArrow[i]._obj = tempEnemyList[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _enemyArrow.Count; i++)
                    {
                        _enemyArrow[i]._obj = null;
                    }
                }
            }
            
        }

        // At most 3 empty slots per list are destroyed per tick. Example: 7 empty enemy slots
        // shrink to 4, then 1, then 0 over three ticks, and the leftovers stay hidden meanwhile.
        int MAXNUM = 3;
        int deletedCount = 0;
        for (int i = 0; i < _enemyBossArrow.Count; i++)
        {
            if (_enemyBossArrow[i]._obj == null)
            {
                _enemyBossArrow[i].Destroy();
                deleteArrowList.Add(_enemyBossArrow[i]);
                deletedCount++;
                if (deletedCount >= MAXNUM)
                {
                    break;
                }
            }
        }
        // Removal runs after the scan so the indexes in the scan loop stay valid.
        for (int i = 0; i < deleteArrowList.Count; i++)
        {
            _enemyBossArrow.Remove(deleteArrowList[i]);
        }

        deletedCount = 0;
        deleteArrowList.Clear();
        for (int i = 0; i < _enemyArrow.Count; i++)
        {
            if (_enemyArrow[i]._obj == null)
            {
                _enemyArrow[i].Destroy();
                deleteArrowList.Add(_enemyArrow[i]);
                deletedCount++;
                if (deletedCount >= MAXNUM)
                {
                    break;
                }
            }
        }
        for (int i = 0; i < deleteArrowList.Count; i++)
        {
            _enemyArrow.Remove(deleteArrowList[i]);
        }

        // 组队成员
        if (mHostPlayer.Team != null && mHostPlayer.Team.memberList != null)
        {
            if (mHostPlayer.Team.memberList.Count > 0)
            {
                int arrowIdx = 0;
                for (int i = 0; i < mHostPlayer.Team.memberList.Count; i++)
                {
                    // The host's own member entry is skipped unless its id equals the host's
                    // selected target.
                    if (mHostPlayer.Team.memberList[i].roleid == UEGlobal.GetHostPlayerID() && mHostPlayer.Team.memberList[i].roleid != mHostPlayer.GetSelTarget())
                    {
                        continue;
                    }

                    UEObject uem = UEGlobal.GetObject(mHostPlayer.Team.memberList[i].roleid);
                    if (uem != null)
                    {
                        if (!uem.IsInViewFrustum())
                        {
                            // Arrows are filled in order for off-screen members only, so the
                            // used slots stay packed from the front of the list.
                            if (arrowIdx >= _teamMemberArrow.Count)
                            {
                                NoticeArrow arrow = new NoticeArrow();
                                arrow._obj = uem;
                                _teamMemberArrow.Add(arrow);
                            }
                            else
                            {
                                _teamMemberArrow[arrowIdx]._obj = uem;
                            }
                            arrowIdx++;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < _teamMemberArrow.Count; i++)
                {
                    _teamMemberArrow[i]._obj = null;
                }
            }
        }
        deletedCount = 0;
        deleteArrowList.Clear();
        for (int i = 0; i < _teamMemberArrow.Count; i++)
        {
            if (_teamMemberArrow[i]._obj == null)
            {
                _teamMemberArrow[i].Destroy();
                deleteArrowList.Add(_teamMemberArrow[i]);
                deletedCount++;
                if (deletedCount >= MAXNUM)
                {
                    break;
                }
            }
        }
        for (int i = 0; i < deleteArrowList.Count; i++)
        {
            _teamMemberArrow.Remove(deleteArrowList[i]);
        }

        

        // 刷新三角指引
        UpdateNoticeArrow(_targetNoticeArrow, ArrowType.TARGET);

        for (int i = 0; i < _enemyArrow.Count; i++)
        {
            UpdateNoticeArrow(_enemyArrow[i], ArrowType.ENEMY);
        }

        for (int i = 0; i < _enemyBossArrow.Count; i++)
        {
            UpdateNoticeArrow(_enemyBossArrow[i], ArrowType.ENEMY_BOSS);
        }

        for (int i = 0; i < _teamMemberArrow.Count; i++)
        {
            UpdateNoticeArrow(_teamMemberArrow[i], ArrowType.TEAM_MEMBER);
        }

    }

    /// <summary>
    /// Returns null if the type has no template or cloning fails; the clone is parented under the
    /// anchor root with its scale reset to one.
    /// </summary>
    private DlgNoticeArrowCell CreateNewNoticeArrrow(ArrowType type)
    {
        GameObject sampleObj = null;
        switch(type)
        {
            case ArrowType.TARGET:
                sampleObj = _arrowTargetUIObj;
                break;
            case ArrowType.ENEMY:
                sampleObj = _arrowEnmeyUIObj;
                break;
            case ArrowType.ENEMY_BOSS:
                sampleObj = _arrowEnmeyBossUIObj;
                break;
            case ArrowType.TEAM_MEMBER:
                sampleObj = _arrowTeamUIObj;
                break;
        }
        if (sampleObj == null) return null;

        GameObject arrowObj = UEMonoTools.Instantiate(sampleObj) as GameObject;
        if (arrowObj == null) return null;

        arrowObj.transform.parent = _arrowPanel._anchorRoot;
        arrowObj.transform.localScale = Vector3.one;
        return arrowObj.GetComponent<DlgNoticeArrowCell>();
    }

    /// <summary>
    /// A filled slot without a cell gets one here. If creation fails, the cell stays null and is
    /// retried next tick.
    /// </summary>
    private void UpdateNoticeArrow(NoticeArrow arrow, ArrowType arrowType)
    {
        if(arrow._obj == null)
        {
            arrow.Hide();
        }
        else if(arrow._noticeCellUI == null)
        {
            arrow._noticeCellUI = CreateNewNoticeArrrow(arrowType);
            if(arrow._noticeCellUI != null)
            {
                SetNoticeArrowRotAndPos(arrow, arrowType);
            }
        }
        else
        {
            SetNoticeArrowRotAndPos(arrow, arrowType);
        }
        
    }

    /// <summary>
    /// 计算物体相对于相机的位置和方向，箭头方向准确渲染
    /// 目前这种方法是，如果物体在屏幕背面，则将位置x, y坐标互为对称位置，如果在屏幕正面，则按照世界坐标相机算出的x，y坐标渲染
    /// </summary>
    /// <param name="arrow"></param>
    private void SetNoticeArrowRotAndPos(NoticeArrow arrow, ArrowType type)
    {
        if(arrow._obj == null)
        {
            arrow.Hide();
            return;
        }

        if(arrow._noticeCellUI == null)
        {
            return;
        }

        Camera camera = BelraVex.BelraVexRoot.UECamera.Camera;
        if(camera != null)
        {
            //目标世界坐标
            Vector3 targetPos = camera.WorldToScreenPoint(arrow._obj.GetPos());
            // Points behind the camera come back with negative z and their x and y mirrored, so
            // both are reflected across the screen to point toward the right side.
            if (targetPos.z < 0)
            {
                targetPos.x = Screen.width - targetPos.x;
                targetPos.y = Screen.height - targetPos.y;
            }
            targetPos.z = 0;
            

            // The arrow sits on a circle of radius 0.4 times the screen height around the centre.
            // Example: on a 1920x1080 screen with the target at (1920, 540), the direction is (1,
            // 0), so the position is (432, 0) and the angle of 90 becomes -90 because x > 0.
            float dis = Screen.height * 0.4f;
            Vector3 center = new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0f);           
            Vector3 disPos = targetPos - center;
            disPos.Normalize();
            targetPos = disPos * dis;
            // Vector3.Angle returns only 0 to 180, so the sign is added from the side the target
            // is on.
            float angle = Vector3.Angle(Vector3.up, disPos);
            if (disPos.x > 0)
            {
                angle *= -1;
            }

            // Converts screen pixels into the first UI root's units, defaulting to 1 when no root
            // exists.
            float pixelScale = 1.0f;
            if (UIRoot.list != null && UIRoot.list.Count > 0)
            {
                pixelScale = UIRoot.list[0].pixelSizeAdjustment;
            }

            targetPos.x *= pixelScale;
            targetPos.y *= pixelScale;

            

            arrow._noticeCellUI.transform.localPosition = targetPos;           

            Resolution[] allResolutions = Screen.resolutions;

            Quaternion qua = Quaternion.identity;
            qua.eulerAngles = new Vector3(0, 0, angle);

            arrow._noticeCellUI.transform.localRotation = qua;
            arrow.Show();
            arrow._noticeCellUI.Show();
            
            
        }
        else
        {
            arrow.Hide();
        }
    }


    /// <summary>
    /// Destroys the cell GameObjects of the enemy, boss and team lists and empties those lists.
    /// </summary>
    public void Release()
    {

        if (_enemyArrow != null)
        {
            for (int i = 0; i < _enemyArrow.Count; i++)
            {
                if (_enemyArrow[i] != null && _enemyArrow[i]._noticeCellUI != null)
                {
                    GameObject.Destroy(_enemyArrow[i]._noticeCellUI.gameObject);
                }
            }
            _enemyArrow.Clear();
        }

        if (_enemyBossArrow != null)
        {
            for (int i = 0; i < _enemyBossArrow.Count; i++)
            {
                if (_enemyBossArrow[i] != null && _enemyBossArrow[i]._noticeCellUI != null)
                {
                    GameObject.Destroy(_enemyBossArrow[i]._noticeCellUI.gameObject);
                }
            }
            _enemyBossArrow.Clear();
        }

        if (_teamMemberArrow != null)
        {
            for (int i = 0; i < _teamMemberArrow.Count; i++)
            {
                if (_teamMemberArrow[i] != null && _teamMemberArrow[i]._noticeCellUI != null)
                {
                    GameObject.Destroy(_teamMemberArrow[i]._noticeCellUI.gameObject);
                }
            }
            _teamMemberArrow.Clear();
        }
    }

}
