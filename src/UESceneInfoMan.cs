/// <summary>
/// What the server reports about the scene the host is in; for now the league that owns it.
/// </summary>
public class UESceneInfoMan
{
    public UESceneInfoMan()
    {
    }

    /// <summary>
    /// 0 while the scene has no owner league.
    /// </summary>
    public long OwnerLeagueID
    {
        get;
        private set;
    }

    /// <summary>
    /// Called with the scene PK message the server sends on entering a scene.
    /// </summary>
    public void InitSceneInfo(UEGSS2CScenePKMask scenePK)
    {
        if (scenePK == null)
        {
            return;
        }

        OwnerLeagueID = scenePK.owner_league_id;
    }
}
