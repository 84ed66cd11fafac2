/*
 * A welfare notice panel with no members beyond DlgWelfareBase's.
 */
using UnityEngine;

public class DlgWelfareNotice2 : DlgWelfareBase 
{
}
