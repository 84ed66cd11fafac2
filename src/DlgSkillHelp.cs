/*
 * Declares an empty panel type whose behavior all comes from DlgPanel.
 */
using UnityEngine;


    public class DlgSkillHelp : DlgPanel
    {

        public DlgSkillHelp()
        {

        }

    };
