namespace TaldaTix.ConfigIT.client.VRShowRoom
{
    /// <summary>
    /// 注意和Unity中的组件命名保持一致
    /// </summary>
    public enum COMPONENT_TYPE
    {
        /// <summary>
        /// 驾驶位组件！必须是
        /// </summary>
        DriveComponent,
        /// <summary>
        /// 模型组件！必须是
        /// </summary>
        ModelComponent,
        /// <summary>
        /// 改装组件
        /// </summary>
        RemouldComponent,
        /// <summary>
        /// 动画组件
        /// </summary>
        AnimatorComponent,
        // 以下的为新增组件
        ModifyDataComponent,
        /// <summary>
        /// Keep new members at the end: values follow declaration order, so inserting one earlier
        /// renumbers every later member.
        /// </summary>
        CarModifyComponent,
        CarRotateComponent,
        CarTrunkComponent,
        CarInOutChangeSeatComponent
    }
}
