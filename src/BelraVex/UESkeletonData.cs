/*
 * Stores a skeleton component's bone mix entries and reads and writes them after the base
 * component fields. A new instance starts with one default entry. Load replaces the whole list
 * with the entries read from the file, which may be none. Save writes the count followed by each
 * entry, in the layout that Load reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	/// <summary>
	/// 骨骼数据
	/// </summary>
	public class UESkeletonData : UEModelCompData
	{
        protected List<UEModelMixBoneData> mMixData;			    // 骨骼混合/组合参数数据，可用于换装
        protected string mMixBoneName = string.Empty;               // 混合骨骼名称

        public UESkeletonData() : base(UEMODEL_TYPE.SKELETON)
        {
            mMixData = new List<UEModelMixBoneData>();
            // A freshly built skeleton therefore has exactly one mix entry until Load runs.
            mMixData.Add(new UEModelMixBoneData());
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            mMixData.Clear();

            int count = fs.Reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                UEModelMixBoneData mixData = new UEModelMixBoneData();
                // The entry's load result is ignored, so every counted entry is added to the list.
                mixData.Load(fs, version);
                mMixData.Add(mixData);
            }

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            int count = mMixData.Count;
            fs.Writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                mMixData[i].Save(fs);
            }
            return true;
        }
    }
}
