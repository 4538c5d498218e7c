/// <summary>
/// Steps of the VR resource check; each name is sent in the CheckSourceEvent of its step.
/// </summary>
public enum SourceType
{
    CarColor,
    HotPointTexture,
    HotPointForm,
    InteriorTexture,
    TestDrive,
    Scene
}
