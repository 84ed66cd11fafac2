
/// <summary>
/// Coordinate link for team chat; same data as its base.
/// </summary>
public class UELinkTeamCoord : UELinkCoordBase
{
    public UELinkTeamCoord()
        : base(UEEditItemType.TeamCoord)
    { }
}
