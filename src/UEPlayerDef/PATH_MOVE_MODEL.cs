namespace UEPlayerDef
{
    /// <summary>
    /// Model a player takes on a path move, the model_use_type of a PATH_MOVE_CONFIG check point:
    /// 0 keeps the current model, PM_CHANGE (PATH_MOVE_CONFIG.MODEL_USE_CHANGE) changes into
    /// another model, PM_RIDE (PATH_MOVE_CONFIG.MODEL_USE_RIDE) rides one.
    /// </summary>
    public enum PATH_MOVE_MODEL
    {
        PM_CHANGE = 1,  //变身
        PM_RIDE = 2,    //骑乘
    }
}
