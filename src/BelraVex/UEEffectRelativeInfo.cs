/*
 * Records the distinct bundle names that one effect prefab depends on, and reads or writes that
 * record in binary or line-based text form. Both loaders call Release first, so an instance can be
 * reloaded, and both drop duplicate bundle names. The savers write the prefab name, a count, then
 * each bundle name in list order, which is the order the loaders expect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BelraVex
{
    public class UEEffectRelativeInfo
    {
        public UEEffectRelativeInfo()
        {
            BundleLst = new List<string>();
        }
        public string EffectPrefabName { get; set; }

        public List<string> BundleLst { get; set; }

        /// <summary>
        /// A linear Contains check keeps the list free of duplicates, so adding the same name twice
        /// stores it once.
        /// </summary>
        public void AddBundleName(string bundlename)
        {            
            if (!BundleLst.Contains(bundlename))
            {
                BundleLst.Add(bundlename);
            }
        }
        /// <summary>
        /// Resets to an empty name and an empty list, keeping the same list object.
        /// </summary>
        public void Release()
        {
            this.EffectPrefabName = String.Empty;
            this.BundleLst.Clear();
        }

        public bool LoadBinary(UEBinaryFile fs)
        {
            Release();
            if (fs == null)
            {
                return false;
            }
            EffectPrefabName = EditSLBinary.LoadString(fs);

            // The stored count covers every name written, but duplicates are skipped, so BundleLst
            // may end up shorter than count.
            int count = fs.Reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                string name = EditSLBinary.LoadString(fs);
                if (!BundleLst.Contains(name))
                {
                    BundleLst.Add(name);
                }
            }

            return true;
        }
        public bool SaveBinary(UEBinaryFile fs)
        {
            if (fs == null)
            {
                return false;
            }
            EditSLBinary.SaveString(fs, EffectPrefabName);

            int count = BundleLst.Count;
            fs.Writer.Write(count);

            for (int i = 0; i < count; i++)
            {
                EditSLBinary.SaveString(fs, BundleLst[i]);
            }

            return true;
        }

        public bool LoadText(UETextFile fs)
        {
            Release();
            if (fs == null)
            {
                return false;
            }

            EffectPrefabName = fs.Reader.ReadLine();

            // int.Parse throws on a missing or non-numeric count line instead of returning false.
            int count = int.Parse(fs.Reader.ReadLine());

            for (int i = 0; i < count; i++)
            {
                string name = fs.Reader.ReadLine();
                if (!BundleLst.Contains(name))
                {
                    BundleLst.Add(name);
                }
            }


            return true;
        }
        public bool SaveText(UETextFile fs)
        {
            if (fs == null)
            {
                return false;
            }


            fs.Writer.WriteLine(EffectPrefabName);


            int count = BundleLst.Count;
            fs.Writer.WriteLine(count);

            for (int i = 0; i < count; i++)
            {
                fs.Writer.WriteLine(BundleLst[i]);
            }
            return true;
        }
    }
}
