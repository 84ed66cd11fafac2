public class UEFilePathUtil
{
    ///<summary>
    ///QTE Texture路径
    ///</summary>
    public const string ShaderQTETexPath = "Texture&TexForShader&qteTexture";
    ///<summary>
    ///血量Texture路径
    ///</summary>
    public const string ShaderBadTexPath = "Texture&TexForShader&badHurt";
}
