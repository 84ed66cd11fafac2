using UnityEngine;
using GameProtocol;
using GameCache;
using GameLogic_Common;

/// <summary>
/// Has no members of its own, so it behaves exactly as DlgWidget.
/// </summary>
public class DlgBackground : DlgWidget
{}
