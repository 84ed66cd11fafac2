/*
 * Third what's-new tab page; all behavior comes from DlgNewsBase unchanged.
 */
using UnityEngine;

public class DlgWhatsNew3 : DlgNewsBase
{

}
