/*
 * A dialog type with no behaviour beyond what DlgPanel provides.
 */
using UnityEngine;

public class DlgLineNotice : DlgPanel
{
}
