/// <summary>
/// How a buff shows on a model: an action to play (and for how long, in milliseconds), an effect
/// at a bind point (following it or not), a scale for the model and a shader replacement.
/// </summary>
public class UEBuffVisual
{
    public int id;
    public string actName;
    public int actDuration;
    public string effectName;
    public string bindPoint;
    public bool isFollow;
    public float setScale = 1.0f;
    public BuffVisualShaderType shaderType = BuffVisualShaderType.NONE;
}
