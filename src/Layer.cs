using BelraVex;

/// <summary>
/// Unity layers the UI overlays are drawn on: the watermark's flex instance on the fullscreen UI
/// layer, its fixed one on the overlay-on-top layer (UERenderLayerDef's watermark layers).
/// </summary>
public enum Layer
{
    UI_FULLSCREENUI = UERenderLayerDef.RL_WATERMARK_FLEX,
    UI_OVERLAYONTOP = UERenderLayerDef.RL_WATERMARK_FIXED,
}
