/*
 * Pairs an optional target entity with a target position; GetTargetID gives 0 when no entity is
 * set.
 */
using BelraVex;
using UnityEngine;

public class SkillATTParam
{
	public UEEntity targetEntity;
	public Vector3 targetPos;

	public SkillATTParam(UEEntity entity, Vector3 pos)
	{
		this.targetEntity = entity;
		this.targetPos = pos;
	}

	public long GetTargetID()
	{
		if (this.targetEntity == null)
		{
			return 0L;
		}
		return this.targetEntity.ID;
	}
}
