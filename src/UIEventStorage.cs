/*
 * Holds the last DlgButton that UIManager recorded as hit.
 */
using UnityEngine;

public class UIEventStorage {
    public DlgButton LastHitButton;
}
