/*
 * Boots an editor session. On Start it keeps its object across scene loads, adds an audio listener
 * and a display component, initialises the engine root, loads a fixed scene, then spawns a hero
 * and a target that face each other. After that it forwards Unity's per-frame, destroy and
 * level-loaded events to the engine root. Static accessors expose the instance's hero, target and
 * display component.
 */
using UnityEngine;
using BelraVex;

public class UEEditorRoot : MonoBehaviour {

    /// <summary>
    /// Set in Init; the static accessors return null until then.
    /// </summary>
    private static UEEditorRoot _editorRoot = null;

    private UEActorEntity mHero = null;
    private UEActorEntity mTarget = null;

    protected string SceneName = "EditorScene";
    protected string HeroName = "Model&NPC&monster&ShaMoGongJianShou&ShaMoGongJianShou.mod";
    public string MonsterName = "Model&NPC&monster&ShaMoGongJianShou&ShaMoGongJianShou.mod";
    [HideInInspector]
    private string curScene = null;
    [HideInInspector]
    private bool gameStarted = false;

    public UEEditorRoot()
    {
    }

    /// <summary>
    /// Looks up the component on each read rather than caching it.
    /// </summary>
    public static UEEditDisplayInfo DisplayInfo
    {
        get
        {
            if (null == _editorRoot)
                return null;
            return _editorRoot.gameObject.GetComponent<UEEditDisplayInfo>();
        }
    }

    void Start()
    {
        if (null == this.gameObject)
        {
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        this.gameObject.AddComponent<AudioListener>();
        this.gameObject.AddComponent<UEEditDisplayInfo>();
        Init();
    }

    private void Init()
    {
        // Assigned first, so Hero, Target and DisplayInfo already work during startGame.
        _editorRoot = this;
        // Turns on the Update and LateUpdate forwarding.
        gameStarted = true;
        // The root must exist before startGame, since the scene and actors are reached through
        // BelraVexRoot.Scene.
        BelraVexRoot.InitRoot(RES_LOAD_TYPE.RESLOAD_FROM_RESOURCES, true);
        startGame();
    }

    public static UEActorEntity Hero()
    {
        if (null == _editorRoot)
            return null;
        return _editorRoot.mHero;
    }

    public static UEActorEntity Target()
    {
        if (null == _editorRoot)
            return null;
        return _editorRoot.mTarget;
    }

    private void startGame()
    {
        // The scene load is requested before the actors are added.
        LoadScene();
        InitHero();
    }

    private void InitHero()
    {
        mHero = BelraVexRoot.Scene.AddActor(HeroName);
        // The hero's position is set to the origin in onLoadHero once all of its parts have
        // loaded.
        mHero.OnLoadResource = onLoadHero;
        mHero.Load();

        if (UEActionCameraAnimation.HeroObj != null)
        {
            UEActionCameraAnimation.HeroObj(mHero.GameObject);
        }

        mTarget = BelraVexRoot.Scene.AddActor(MonsterName);

        mTarget.Position = new Vector3(2, 0, 2.5f);
        mTarget.Load();

        // Both facings use the positions at this moment. If the hero is at the origin, the target
        // at (2, 0, 2.5) looks along (-2, 0, -2.5) and the hero looks along (2, 0, 2.5).
        mTarget.Rotation = Quaternion.LookRotation(mHero.Position - mTarget.Position);

        mHero.Rotation = Quaternion.LookRotation(mTarget.Position - mHero.Position);
        
    }

    void onLoadHero( UEEntityMessageParam param)
    {
        // Notices of partial loads are ignored.
        if (!param.IsAllLoaded)
            return; 

        mHero.Position = new Vector3(0, 0, 0);

    }
    void onLoadTarget()
    {
     
    }

    public void LoadScene()
    {
        if (!Application.isPlaying)
            return;
        // curScene is set before the load request, so a repeat call for the same scene returns
        // here.
        if (curScene == SceneName)
            return;
        if (SceneName == string.Empty)
            return;
        curScene = SceneName;

        ScnLoadParam param = new ScnLoadParam(SceneName);
        BelraVexRoot.Scene.LoadScene(param);
    }

    void OnEnterScene()
    {

        GameObject[] objs = GameObject.FindGameObjectsWithTag("MainCamera");

        if (objs == null)
            return;

        // Each tagged object whose Camera differs is assigned in turn, so when there are several
        // such objects the last one wins.
        for (int i=0;i<objs.Length;i++)
        {
            if (objs[i].GetComponent<Camera>() != BelraVexRoot.UECamera.Camera )
            {
                BelraVexRoot.UECamera.Camera = objs[i].GetComponent<Camera>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameStarted)
            return;

        if (BelraVexRoot.Root != null)
        {
            BelraVexRoot.Root.Update();
        }
    }

    void LateUpdate()
    {
        if(!gameStarted)
            return;

        if (BelraVexRoot.Root != null)
        {
            BelraVexRoot.Root.LateUpdate();
        }
    }

    void OnDestroy()
    {
        // Unlike Update, this is not gated by gameStarted; it runs whenever the root exists.
        if (BelraVexRoot.Root != null)
        {
            BelraVexRoot.Root.OnDestory();
        }
    }

    void OnLevelWasLoaded()
    {
        if (BelraVexRoot.Root != null)
        {
            BelraVexRoot.Root.OnLevelWasLoaded();
        }
    }
}
