using UnityEngine;
using UnityEngine.UI;
namespace TaldaTix.ConfigIT.client.VRShowRoom
{
    /// <summary>
    /// 视图交互方式
    /// </summary>
    public enum InteractionType
    {
        /// <summary>
        /// 快速设计（或基础操作）
        /// </summary>
        BaseOperation,
        /// <summary>
        /// 后台交互-完整预订流程第一次交互单据表单
        /// </summary>
        BackstageBillForm,
        /// <summary>
        /// 后台交互-完整预订流程中经销商的交互
        /// </summary>
        BackstageAgency,
        /// <summary>
        /// 后台交互-全流程模式下行为日志信息
        /// </summary>
        BackstageBehaviorLog_VR,
        /// <summary>
        /// 后台交互-全流程模式下行为日志信息
        /// </summary>
        BackstageBehaviorLog_AR,
    }




    /// <summary>
    /// 场景名称【唯一】
    /// </summary>
    public enum MySceneName
    {
        /// <summary>
        /// Values follow declaration order, with MainScene as 0; append new scenes after Movie so
        /// existing values stay the same.
        /// </summary>
        MainScene,
        MainScene_PICO,
        AR,
        VR,
        Movie,

    }

}
