/// <summary>
/// Stores one dialog entry's save settings and decides, through IsSaveOnLoad, whether a player
/// level qualifies.
/// </summary>
public class UIDataSpecialDialog : UIDataBase
{
    public string name;
    public int saveOnLoad;
    public int saveOnLoadLevel;
    public bool saveOnLoadIsBigger;
    public int saveOnBtnClose;

    /// <summary>
    /// Returns false unless saveOnLoad is positive. When it is, a level of 0 or less passes, and
    /// other levels compare inclusively with saveOnLoadLevel: with a value of 30, level 30 always
    /// passes, and level 31 passes only if saveOnLoadIsBigger is true.
    /// </summary>
    public bool IsSaveOnLoad(int playerLevel)
    {
        if (saveOnLoad > 0)
        {
            if (playerLevel <= 0)
            {
                return true;
            }

            if (saveOnLoadIsBigger)
            {
                return playerLevel >= saveOnLoadLevel;
            }
            else return playerLevel <= saveOnLoadLevel;
        }
        else return false;
    }

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadString();
        saveOnLoad = ReadInt();
        saveOnLoadLevel = ReadInt();
        // Only a stored 1 gives true; 2 or -1 give false.
        saveOnLoadIsBigger = ReadInt() == 1;
        saveOnBtnClose = ReadInt();

        return true;
    }
}
