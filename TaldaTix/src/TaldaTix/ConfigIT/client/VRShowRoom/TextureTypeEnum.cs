namespace TaldaTix.ConfigIT.client.VRShowRoom
{
    /// <summary>
    /// Members take values 0 to 4 in declaration order; reordering changes them.
    /// </summary>
    public enum TextureTypeEnum
    {
        BaseImage,
        ColorImage,
        Hub,
        Window,
        EmissionImage
    }   
}
