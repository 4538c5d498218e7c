/// <summary>
/// Declared in the global namespace, unlike the neighbouring enums.
/// </summary>
public enum ENVName
{
    /// <summary>
    /// 电影环境
    /// </summary>
    ENV_Movie,
    /// <summary>
    /// SDK上板测试
    /// </summary>
    ENV_SDK,
    /// <summary>
    /// AR环境
    /// </summary>
    ENV_AR,
    /// <summary>
    /// VR环境
    /// </summary>
    ENV_VR,
    /// <summary>
    /// 使用PicoSDK开发环境
    /// </summary>
    ENV_PICOSDK
}
