/// <summary>
/// Groups a talk's type and first-time flag with its current dialog state.
/// </summary>
public class UETalkParam
{
    public UETalkType       talkType;
    public bool             isFirst;

    public UEDialogParam    curDialog = new UEDialogParam();
};
