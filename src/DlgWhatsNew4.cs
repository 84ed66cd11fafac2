/*
 * Fourth what's-new tab page; all behavior comes from DlgNewsBase unchanged.
 */
using UnityEngine;

public class DlgWhatsNew4 : DlgNewsBase
{

}
