/// <summary>
/// Holds static string names for audio; the only one is CarEngine.
/// </summary>
public class AudioName
{
    public static string CarEngine = "CarEngine";
}
