/// <summary>
/// Instance templates whose stay counter UEDungeon.SetCounterInfo starts when they end.
/// </summary>
public enum TUTORIAL_COUNT_INDEX
{
    /// <summary>
    /// The battlefield instance (UEBattleMan.BATTLE_ID), counted down after its result.
    /// </summary>
    TCI_AREANA_END = UEBattleMan.BATTLE_ID,
}
