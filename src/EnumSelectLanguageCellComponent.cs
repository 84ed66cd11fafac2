/// <summary>
/// Index of each part in a language cell's _cellComponents (DlgCellBase.GetCellComponent).
/// </summary>
public enum EnumSelectLanguageCellComponent
{
    NameLabel = 0,
}
