/// <summary>
/// Unity layers that UI resources are moved to by hand. LAYER_SCREEN_SHOW is drawn by the top 2D
/// UI camera, above the regular dialogs.
/// </summary>
public enum RES_LAYER
{
    LAYER_SCREEN_SHOW = UEMonoTools.LAYER_UI_2D_TOP,
}
