
/// <summary>
/// Coordinate link tagged InputCoord; it uses UELinkCoordBase unchanged.
/// </summary>
public class UELinkInputCoord : UELinkCoordBase
{
    public UELinkInputCoord() : base(UEEditItemType.InputCoord)
    { }
}
