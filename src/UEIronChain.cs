/*
 * Draws a chain as a two-point line whose main texture is tiled once per step length, and can grow
 * the line from start to end over a set time. Begin stores the parameters, works out the growth
 * rate and collapses the line to the start. Init then sets up the LineRenderer and turns growth
 * on. Update moves the end point forward each frame until MoveTime has passed, and after that
 * redraws the full line every frame.
 */
using UnityEngine;
using BelraVex;

public class UEIronChain : MonoBehaviour
{
    public LineRenderer mLineRender;

    public UEChainParam Param;

    private float _CurTime = 0;
    private float _PerTime = 0;
    private int nPointNum = 0;
    public bool _Enable = false;
    /// <summary>
    /// Per-renderer copy of the material, obtained by reading LineRenderer.material; kept so it can
    /// be destroyed when it is replaced and in OnDestroy.
    /// </summary>
    private Material _InstMat = null;

    Color c1 = Color.white;
    Color c2 = Color.white;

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

        SetLine(Param.StartPos, Param.EndPos);
        _CurTime = 0;
        _Enable = true;
    }

    public void Begin(UEChainParam param)
    {
        Param = param; 
        //这里的设置
        _CurTime = 0;
        // A MoveTime of zero or less gives a rate of 1 without dividing by zero; growth then stops
        // on the first Update because _CurTime is not below MoveTime.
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
        SetLine(Param.StartPos,Param.EndPos);
    }

    public void SetMaterial(Material mat)
    {
        if(null == mat)
        {
            return;
        }
        if(null == mLineRender)
        {
            Init();
        }
        mLineRender.sharedMaterial = mat;
        SetLine(Param.StartPos, Param.EndPos);
    }

    public void SetLine(Vector3 start, Vector3 end)
    {
        float sum = (start - end).magnitude;
        // Tile count along the line: a length of 5 with SetpLength 2 gives (int)2.5 + 1 = 3
        // repeats, and a zero length gives 1.
        nPointNum = (int)(sum / Param.SetpLength) + 1; 
        if (mLineRender)
        {
			mLineRender.SetVertexCount(2);
			mLineRender.SetPosition (0, start);
			mLineRender.SetPosition (1, end);

            Material mt = mLineRender.sharedMaterial;
            if (null != mt)
            {
                mt = mLineRender.material;
                // The copy returned can differ from the one held before, for example after
                // SetMaterial assigns a new shared material, so the old copy is destroyed before
                // the new one is tracked.
                if (_InstMat != mt)
                {
                    if (_InstMat)
                    {
                        Destroy(_InstMat);
                    }
                    _InstMat = mt;
                }
                Vector2 scale = mt.GetTextureScale("_MainTex");
                // Writing only on change avoids touching the material each frame; each
                // renderer holds its own material instance.
                if (scale.x != nPointNum || scale.y != 1)
                {
                    mt.SetTextureScale("_MainTex", new Vector2(nPointNum, 1));
                }
            }
        }
    }

    void OnDestroy()
    {
        if (_InstMat)
        {
            Destroy(_InstMat);
            _InstMat = null;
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
                // Distance covered so far: for a length of 10 and MoveTime 2, at _CurTime 0.5 this
                // is 10 * 0.5 * 0.5 = 2.5 units.
                float sum = (Param.EndPos - Param.StartPos).magnitude *_CurTime*_PerTime;
                //位置1
                Vector3 pos = sum * (Param.EndPos - Param.StartPos).normalized + Param.StartPos;
                SetLine(Param.StartPos, pos);
            }
            else
            {
                _Enable = false;
            }
        }
        else 
        {
            SetLine(Param.StartPos, Param.EndPos);
        }
    }
}
