/*
 * Sorts a scene's grass objects into two groups at Load and routes skill events to them. Grass of
 * type UEScnSkillAffectedGrass goes to a shared combine manager along with each event, while
 * UEScnSkillAffectedPlayAniObj grass gets each event one object at a time. Objects of other types
 * are skipped. Load appends without clearing, and Unload empties both lists after unloading the
 * combine manager.
 */
using System.Collections.Generic;
using BelraVex;


public class UEScnGrassMan
{

    protected UEScnGrassCombineMan _GrassCombineMan;
    protected List<UEScnGrass> _LstScnAnimGrass = new List<UEScnGrass>();
    protected List<UEScnGrass> _LstScnCombineGrass = new List<UEScnGrass>();

    public UEScnGrassMan()
    {
        _GrassCombineMan = new UEScnGrassCombineMan();
    }



    public void Update()
    {
		_GrassCombineMan.Update();		
    }
	
    public void OnEvent(UEScnSkillAffectedObjParam param)
    {
		_GrassCombineMan.OnEvent(param, _LstScnCombineGrass);

        AniObjOnEvent(param);
    }

    private void AniObjOnEvent(UEScnSkillAffectedObjParam param)
    {
        for (int i = 0; i < _LstScnAnimGrass.Count; i++)
        {
            _LstScnAnimGrass[i].OnEvent(param);
        }
    }

    public void Load(Dictionary<uint, UEScnObject> dic)
    {
        if (dic == null)
            return;
        Dictionary<uint, UEScnObject>.Enumerator it = dic.GetEnumerator();
        while (it.MoveNext())
        {
            UEScnGrass scnGrass = it.Current.Value as UEScnGrass;
            if (scnGrass == null)
                continue;

			if(scnGrass.IsGrassType<UEScnSkillAffectedGrass>())
			{
				_LstScnCombineGrass.Add(scnGrass);
			}
			else if (scnGrass.IsGrassType<UEScnSkillAffectedPlayAniObj>())
            {
				_LstScnAnimGrass.Add(scnGrass);
            }

        }
    }

    public void Unload()
    {
		_GrassCombineMan.UnLoad();
        _LstScnAnimGrass.Clear();
        _LstScnCombineGrass.Clear();
    }


}
