/// <summary>
/// Help-hint events raised by the game logic, in the HelpEventType numbering.
/// </summary>
public class GeneralHelpHint
{
    public enum HelpConditionEnum
    {
        /// <summary>
        /// A dialog of a talk is left for the next one (FINISH_SPEC_TALK, with the dialog id).
        /// </summary>
        CLIENT_JOB_TYPE_QUEST_TALK_STEP_CHANGE = HelpEventType.FINISH_SPEC_TALK,
        /// <summary>
        /// A dialog of a talk comes up (START_SPEC_TALK, with the dialog id).
        /// </summary>
        CLIENT_JOB_TYPE_QUEST_TALK_STEP_INCOMING = HelpEventType.START_SPEC_TALK,
    }
}
