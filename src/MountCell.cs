/*
 * Plain data holders for the mount screen: MountCell is one mount entry, MountStarCell is one star
 * attribute slot, and Mount_UnActiveInfo pairs a slot index with the stage that first opens it.
 */
using LANRAREL;

public class MountCell
{
    public int level;
    public bool islock;
    public int mountID;
    public bool isMaxStage;

    public string name;

    public bool isActive;
    public bool isTimeActive;

    public MountCell()
    {
        isTimeActive = false;
    }
}

public class MountStarCell
{
    public int index;
    public int star;
    public int value;
    public int addvalue;
    public bool isActive;
    public int openLevel;
}

public class Mount_UnActiveInfo
{
    public int index;
    public int activeStage;
}
