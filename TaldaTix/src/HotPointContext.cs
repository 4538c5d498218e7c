/*
 * Holds the per-hot-point data a HotPointAbs reaches through its context: id, texts, part number,
 * and audio, image and video assets.
 */
using UnityEngine;
using UnityEngine.Video;

public class HotPointContext
{
    public byte ID;
    public string name;
    public string title;
    public string content;
    public byte part;
    public AudioClip clip;
    public Texture texture;
    public VideoClip video;
}
