/*
 * Shows the status of one voice message as a duration label plus one indicator object per state.
 * Refresh runs from Init and on every Tick, but redraws only when the voice item's state differs
 * from the state last drawn. Init sets the last state to NONE so that the first Refresh draws.
 */
using UnityEngine;

public class DlgVoiceItem : DlgButton
{
    public UILabel _duration;
    public GameObject _redPointObj;
    public GameObject _uploadingObj;
    public GameObject _downloadingObj;
    public GameObject _uploadFailObj;
    public GameObject _downloadFailObj;
    public GameObject _playingObj;

    private VoiceItem _voiceItem;

    /// <summary>
    /// State drawn by the last Refresh. Comparing against it keeps per-frame Ticks from redrawing.
    /// </summary>
    private VoiceItem.VoiceState _lastState;

    public void Init(VoiceItem voiceItem)
    {
        if (voiceItem == null)
            return;
        _voiceItem = voiceItem;
        _lastState = VoiceItem.VoiceState.NONE;
        Refresh();
    }

    protected override void Tick()
    {
        base.Tick();
        Refresh();
    }

    private void Refresh()
    {
        if (_voiceItem == null || _lastState == _voiceItem.state)
            return;
        
        // The label is updated only on a state change and shows the duration followed by a
        // double-quote mark, so a duration of 12 shows as 12".
        string duration = _voiceItem.duration.ToString();

        if (_duration != null && !_duration.text.Equals(duration))
            _duration.text = duration + "\"";

        // Every indicator is hidden first, so at most one is visible after the switch.
        if (_redPointObj != null)
            _redPointObj.SetActive(false);
        if (_uploadingObj != null)
            _uploadingObj.SetActive(false);
        if (_downloadingObj != null)
            _downloadingObj.SetActive(false);
        if (_uploadFailObj != null)
            _uploadFailObj.SetActive(false);
        if (_downloadFailObj != null)
            _downloadFailObj.SetActive(false);
        if (_playingObj != null)
            _playingObj.SetActive(false);

        // NORMAL, and any state not listed, leave all indicators hidden. PRE_UPLOADING and
        // UPLOADING share the uploading indicator.
        switch (_voiceItem.state)
        {    
            case VoiceItem.VoiceState.NORMAL:
                break;
            case VoiceItem.VoiceState.DOWNLOAD_FAIL:
                if (_downloadFailObj != null)
                    _downloadFailObj.SetActive(true);
                break;
            case VoiceItem.VoiceState.DOWNLOADING:
                if (_downloadingObj != null)
                    _downloadingObj.SetActive(true);
                break;
            case VoiceItem.VoiceState.NEW_MSG:
                if (_redPointObj != null)
                    _redPointObj.SetActive(true);
                break;
            case VoiceItem.VoiceState.PLAYING:
                if (_playingObj != null)
                    _playingObj.SetActive(true);
                break;
            case VoiceItem.VoiceState.UPLOAD_FAIL:
                if (_uploadFailObj != null)
                    _uploadFailObj.SetActive(true);
                break;
            case VoiceItem.VoiceState.PRE_UPLOADING:
            case VoiceItem.VoiceState.UPLOADING:
                if (_uploadingObj != null)
                    _uploadingObj.SetActive(true);
                break;
            
        }
        _lastState = _voiceItem.state;
    }
}
