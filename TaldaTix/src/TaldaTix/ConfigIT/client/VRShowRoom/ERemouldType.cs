namespace TaldaTix.ConfigIT.client.VRShowRoom
{
    
    /// <summary>
    /// 改装种类
    /// </summary>
    public enum ERemouldType
    {
        /// <summary>
        /// 轮毂
        /// </summary>
        Wheel,
        /// <summary>
        /// 贴膜
        /// </summary>
        Window
    }
    
}
