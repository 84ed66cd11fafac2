/*
 * Draws a wavy lightning line between two points and can grow it from start to end over a set
 * time. SetLine splits the line into equal steps and offsets each step point by a sine wave that
 * moves with Time.time. It then places the last vertex on the exact end point. Begin stores the
 * parameters and collapses the line, and Init configures the LineRenderer and starts growth.
 * Update redraws at most once every oneframetime seconds, both while growing and afterwards.
 */
using UnityEngine;
using BelraVex;

[AddComponentMenu("Effects/UELightningChain")]
public class UELightningChain : MonoBehaviour
{
	/// <summary>
	/// Upper bound for nPointNum, matching the length of points.
	/// </summary>
	public const int MAX_POINT = 256;
	/// <summary>
	/// Minimum time between redraws, in seconds; Update skips frames until this much time has built
	/// up.
	/// </summary>
	public const float oneframetime = 0.0625f;
	public Material lineMaterial;

    public LineRenderer mLineRender;
    public UEChainParam Param;

    //运动参数
    public Color c1 = Color.white;
    public Color c2 = Color.white;
    public float amplitude = 0.1f;   //震幅
    public float frequency = 15.0f;  //频率
    public float flow = 35.0f;       //流速
    /// <summary>
    /// Starts at oneframetime, and Init resets it to that value, so the first Update redraws at
    /// once.
    /// </summary>
    private float time = oneframetime;           //时间差

    private float _CurTime = 0;
    private float _PerTime = 0;
    private bool _Enable = false;
    private int nPointNum = 0;
    float space;
    
    private Vector3[] points = new Vector3[MAX_POINT];

    public void Init()
    {
        mLineRender = gameObject.GetComponent<LineRenderer>();
        if (null == mLineRender)
        {
            mLineRender = gameObject.AddComponent<LineRenderer>();
        }
        mLineRender.useWorldSpace = true;
        mLineRender.receiveShadows = false;
		mLineRender.castShadows = false;
        mLineRender.SetColors(c1, c2);
        //宽度
        mLineRender.SetWidth(Param.StartWidth, Param.EndWidth);
        time = oneframetime;

        SetLine(Param.StartPos, Param.EndPos);
        _CurTime = 0;
        _Enable = true;
    }

    public void Begin(UEChainParam param)
    {
        Param = param;
        //这里的设置
        _CurTime = 0;
        if (0 >= Param.MoveTime)
        {
            _PerTime = 1.0f;
        }
        else
        {
            _PerTime = 1.0f / Param.MoveTime;
        }
        _Enable = false;
        SetLine(Param.StartPos, Param.StartPos);
    }

    public void UpdateInfo(UEChainParam param)
    {
        Param.SetParamInfo(param);
        SetLine(Param.StartPos, Param.EndPos);
    }

    public void SetMaterial(Material mat)
    {
        if (null == mat)
        {
            return;
        }
        if (null == mLineRender)
        {
            Init();
        }
        mLineRender.sharedMaterial = mat;
        SetLine(Param.StartPos, Param.EndPos);
    }

    public void SetLine(Vector3 start, Vector3 end)
    {
        float sum = (start - end).magnitude;
        nPointNum = (int)(sum / Param.SetpLength) + 1;
        // Caps the step count so indices stay inside points. For a length of 10 and SetpLength
        // 0.5, nPointNum is 21 and space is 10/21.
        if (nPointNum > MAX_POINT)
            nPointNum = MAX_POINT;

        space = sum / (nPointNum);
        // For a zero length the direction is the zero vector and space is 0, so vertex 0 is start
        // plus the wave offset and vertex 1 is end.
        Vector3 Dir = (end - start).normalized;

        if (mLineRender)
        {
            //设置顶点数量
            mLineRender.SetVertexCount(nPointNum + 1);

            int i = 0;
            for (; i < nPointNum; i += 1)
            {
                points[i] = start + Dir * space * i;

                // The phase rises with distance along the line and with time, so the wave scrolls;
                // the same offset, scaled by amplitude, goes into y and z.
                float y = Mathf.Sin(space * i * frequency + flow * Time.time);
                Vector3 offset = new Vector3(0, y * amplitude, y * amplitude);

                mLineRender.SetPosition(i, points[i] + offset);
            }
            // The last vertex gets no offset, so the line always ends exactly on end.
            mLineRender.SetPosition(i, end);
        }
    }

    void Update()
    {
        if (_Enable)
        {
            //进度条
            _CurTime += BelraVexRoot.RealTime.DeltaTime;
            if (_CurTime < Param.MoveTime)
            {
                float sum = (Param.EndPos - Param.StartPos).magnitude * _CurTime * _PerTime;
                //位置1
                Vector3 pos = sum * (Param.EndPos - Param.StartPos).normalized + Param.StartPos;
                // The redraw throttle counts Unity's Time.deltaTime, while the growth progress
                // above uses BelraVexRoot.RealTime.DeltaTime.
                time += Time.deltaTime;
                if (time < oneframetime)
                {
                    return;
                }
                time = 0;
                SetLine(Param.StartPos, pos);
            }
            else
            {
                _Enable = false;
            }
        }
        else
        {
            time += Time.deltaTime;
            if (time < oneframetime)
            {
                return;
            }
            time = 0;
            SetLine(Param.StartPos, Param.EndPos);
        }
    }
}
