/*
 * Holds the settings for one material effect and reads or writes them to a binary file. Load and
 * Save handle the same fields in the same order, and subclasses add their own fields after calling
 * the base, so file readers and writers must change together. CanHideEntity and HideEntity are
 * hooks the effect calls when it ends; here they do nothing.
 */
using UnityEngine;

namespace BelraVex
{
    public class MaterialParam
    {
        public UEMaterialType MatType;
        public bool ReStart;
        public bool Continued;
        public float TotalTime;
        public bool CanPlay = true;
        public GameObject MatObj;
        public UEEntity Entity;
        public bool IsSilver;

        /// <summary>
        /// When an entity is given, MatObj comes from its GameObject; with a null entity MatObj
        /// stays null until something assigns it.
        /// </summary>
        public MaterialParam(UEEntity entity)
        {
            Entity = entity;
            if (Entity != null)
            {
                MatObj = Entity.GameObject;
            }
        }

        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }
            MatType = (UEMaterialType)fs.Reader.ReadInt32();
            ReStart = fs.Reader.ReadBoolean();
            Continued = fs.Reader.ReadBoolean();
            TotalTime = fs.Reader.ReadSingle();
            IsSilver = fs.Reader.ReadBoolean();
            CanPlay = fs.Reader.ReadBoolean();
            return true;
        }

        public virtual bool Save(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }
            fs.Writer.Write((int)MatType);
            fs.Writer.Write(ReStart);
            fs.Writer.Write(Continued);
            fs.Writer.Write(TotalTime);
            fs.Writer.Write(IsSilver);
            fs.Writer.Write(CanPlay);
            return true;
        }
        public virtual bool CanHideEntity()
		{
            return false;
        }
        public virtual void HideEntity()
		{
        }
    }
}
