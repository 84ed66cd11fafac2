/*
 * Panel with male and female name label fields; it adds no behaviour to DlgPanel.
 */
using UnityEngine;

public class DlgMarriageEngaged : DlgPanel 
{
    public UILabel MaleNameLabel;
    public UILabel FemaleNameLabel;

    public DlgMarriageEngaged() : base()
    {

    }
}
