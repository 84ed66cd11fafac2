/*
 * Base MonoBehaviour for scene objects that react to skill effects; every hook is empty, and
 * GetMaterial returns null unless overridden.
 */
using UnityEngine;
using BelraVex;

public class UEScnSkillAffectedObjBase : MonoBehaviour
{
    public virtual void Start()
    {
        
    }

    public virtual void OnEvent(UEScnSkillAffectedObjParam param)
    {
        
    }
    public virtual void OnDestroy()
    {
        
    }
    //获取当前mesh的material，用于区分不同材质
    public virtual Material GetMaterial()
    {
        return null;
    }
}
