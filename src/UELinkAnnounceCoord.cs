
/// <summary>
/// Coordinate link tagged AnnounceCoord; it uses UELinkCoordBase unchanged.
/// </summary>
public class UELinkAnnounceCoord : UELinkCoordBase
{
    public UELinkAnnounceCoord()
        : base(UEEditItemType.AnnounceCoord)
    { }
}
