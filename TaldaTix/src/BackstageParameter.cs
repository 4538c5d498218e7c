/*
 * Holds seven static strings, all starting empty, for color, hub, hot point, car entry, test
 * drive, price and video share values; this class only declares them.
 */
using UnityEngine;

public class BackstageParameter 
{

    //修改外观
    public static string ModifyColor = string.Empty;

    //修改轮毂
    public static string ModifyHub = string.Empty;

    //热点触发
    public static string HotPoint = string.Empty;

    //进入退出汽车
    public static string InOutCar = string.Empty;

    //试乘试驾
    public static string Evaluate = string.Empty;

    //价格计算
    public static string Price = string.Empty;

    //录像分享
    public static string Share = string.Empty;

}
