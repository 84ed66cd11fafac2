/*
 * Shows the win or lose banner after an arena fight and closes itself after a fixed time. Init
 * picks the root, plays its tween group and restarts the counter; Tick then feeds the counter
 * frame time in milliseconds until it reports full.
 */
using UnityEngine;

public class DlgArenaResult : DlgPanel
{
    [SerializeField]
    public GameObject _winRoot;

    [SerializeField]
    public GameObject _loseRoot;

    [SerializeField]
    public int _winAniGroup;

    [SerializeField]
    public int _loseAniGroup;

    [SerializeField]
    public int _showTime_milisec = 3000;

    private UECounter _cnt = new UECounter();

    public void Init(bool isWin)
    {
        // The period is read here, so a change to _showTime_milisec takes effect on the next Init.
        _cnt.period = (uint)_showTime_milisec;
        _cnt.Reset();
        if (isWin)
        {
            _winRoot.SetActive(true);
            _loseRoot.SetActive(false);
            UEUITools.PlayTween(_winRoot, _winAniGroup, true, false);
        }
        else
        {
            _loseRoot.SetActive(true);
            _winRoot.SetActive(false);
            UEUITools.PlayTween(_loseRoot, _loseAniGroup, true, false);
        }
    }

    protected override void Tick()
    {
        base.Tick();
        uint deltaTime = (uint)(Time.deltaTime * 1000f);
        if (_cnt.IncCounter(deltaTime))
        {
            this.Close();
        }
    }
}
