        /*
         * Enumerations for network state, log level, speech upload mode, speech recognition
         * language and output script.
         */
        namespace YunvaIM
{
    public enum YvNet
    {
        YvNetDisconnect, 
        YvNetConnect,
    }

    public enum YvlogLevel
    {
        LOG_LEVEL_OFF,
        LOG_LEVEL_DEBUG,
        LOG_LEVEL_INFO,
        LOG_LEVEL_ERROR,
    }

    public enum yvspeech
    {
        speech_file,//文件上传
        speech_file_and_url,//文件上传，返回url
        speech_url,//返回url
        speech_live,//流式上传 
    }

    public enum Yvimspeech_language
    {
        /// <summary>
        /// Language codes start at 1, not 0, so a default 0 value matches no language.
        /// </summary>
        im_speech_zn  = 1,   /*简体中文*/
        im_speech_ct  = 2,   /*繁体中文*/
        im_speech_en  = 3,   /*英文*/
    }

    public enum yvimspeech_outlanguage
    {
        im_speechout_simplified = 0,    /*简体*/
        im_speechout_traditional = 1,   /*繁体*/
    }
}
