/*
 * Keeps a terrain's chunk grid size and a serialized list of chunk records, and turns positions
 * into offsets centred on that grid. AddChunk fills the list from given indices and positions, and
 * Clear empties it. The size getters multiply chunk counts by MaxChunk, and the offset methods use
 * those sizes.
 */
using System;
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;

[Serializable]
public class ChunkInfo
{
    public int mIndex = -1;
    public Vector2 mOffset;
    public Vector2 MaxChunk;
    public string ChunkName = string.Empty;
    /// <summary>
    /// Back-reference to the owning TerrainDataInfo, set only through the constructor.
    /// </summary>
    public TerrainDataInfo mParent;
    public ChunkInfo(TerrainDataInfo parent)
    {
        mParent = parent;
    }
}
///地编数据修改
[ObfuscationAttribute(Exclude = true)]
public class TerrainDataInfo : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    public int mChunkXCount;
    [HideInInspector]
    [SerializeField]
    public int mChunkZCount;

    [HideInInspector]
    [SerializeField]
    public Vector2 MaxChunk = new Vector2(16,16);

    [HideInInspector]
    [SerializeField]
    public Vector2 SizePerVert = Vector2.zero;

    [HideInInspector]
    [SerializeField]
    public List<ChunkInfo> mChunkList = new List<ChunkInfo>();

    private void Awake()
    {
        
    }
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    /// <summary>
    /// Pins the object to the world origin with no rotation; each property is written only when it
    /// differs from that value.
    /// </summary>
    public void UpdatePos()
    {
        if (!(this.gameObject.transform.position.Equals(Vector3.zero)))
        {
            this.gameObject.transform.position = Vector3.zero;
        }


        if (!(this.gameObject.transform.rotation.Equals(Quaternion.identity)))
        {
            this.gameObject.transform.rotation = Quaternion.identity;
        }
    }

    public void Clear()
    {
        mChunkList.Clear();
    }

    public void AddChunk(int index, Vector3 pos,string name)
    {
        ChunkInfo item = new ChunkInfo(this);
        item.ChunkName = name;
        item.mIndex = index;
        // Vector2 is a struct, so the chunk keeps MaxChunk's value as it is now; later edits to
        // MaxChunk do not reach chunks already added.
        item.MaxChunk = MaxChunk;
        // Height is dropped: world x becomes offset x and world z becomes offset y.
        item.mOffset = new Vector2(pos.x, pos.z);
        mChunkList.Add(item);
    }

    /// <summary>
    /// Shifts x so the grid centre is zero: 4 chunks of width 16 give a size of 64, so data 10
    /// gives 10 - 32 = -22. An empty grid returns 0.
    /// </summary>
    public float GetXPosInOffset(float data)
    {
        if (GetTerrainXSize() == 0)
        {
            return 0;
        }
        return data - GetTerrainXSize() / 2f;
    }

    public float GetZPosInOffset(float data)
    {
        if(GetTerrainZSize() ==0 )
        {
            return 0;
        }
        // Z is mirrored and shifted back one chunk depth: 4 chunks of depth 16 with data 10 give
        // 32 - 10 - 16 = 6.
        return GetTerrainZSize() / 2f - data - MaxChunk.y;
    }
    public float GetTerrainXSize()
    {
        return mChunkXCount * MaxChunk.x;
    }
    public float GetTerrainZSize()
    {
        return (mChunkZCount * MaxChunk.y);
    }
}
