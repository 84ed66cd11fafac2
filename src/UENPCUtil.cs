/*
 * Turns a move speed into an animation play speed as a ratio to the config's run speed when
 * fighting, or to its walk speed otherwise, e.g. speed 6 over run speed 4 gives 1.5; a missing
 * config gives 1.
 */
using BelraVex;

// NPC工具类
public class UENPCUtil
{
	// 获取移动动画播放速度
	public static float GetMoveActPlaySpeed(MONSTER_CONFIG conf, float speed, bool fighting)
	{
		float playSpeed = 1f;
		if (conf == null)
		{
			return playSpeed;
		}

		if (fighting)
		{
			playSpeed = speed/conf.run_speed;
		}
		else
		{
			playSpeed = speed/conf.walk_speed;
		}
		UEMathUtil.ClampFloor(ref playSpeed, 0.5f);
		return playSpeed;
	}
}
