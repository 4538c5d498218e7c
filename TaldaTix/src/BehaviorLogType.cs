/// <summary>
/// Holds static string keys that name kinds of user behaviour log entries, such as scene, login,
/// hotspot, entering or leaving the car, price and booking a drive. Color maps to "colorid" rather
/// than to its own name.
/// </summary>
public class BehaviorLogType {
    public static string SceneInfo = "SceneInfo";
    public static string LoginInfo = "LoginInfo";
    public static string Color = "colorid";
    public static string Hub = "Hub";
    public static string HotPoint = "HotPoint";
    public static string OutCar = "OutCar";
    public static string InCar = "InCar";
    public static string Price = "Price";
    public static string Configuration = "Configuration";
    public static string Agency = "Agency";
    public static string Evaluate = "Evaluate";
    public static string Share = "Share";
    public static string BookDrive = "BookDrive";
    public static string Window = "Window";
}
