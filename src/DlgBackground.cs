/*
 * Dialog widget type that adds nothing of its own to DlgWidget.
 */
using UnityEngine;

public class DlgBackground : DlgWidget
{}
