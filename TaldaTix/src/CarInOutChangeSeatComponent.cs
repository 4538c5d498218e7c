using System.Collections;
using UnityEngine;

/// <summary>
/// Getting in, out and between seats. The inside is the InteriorBall showing the seat's picture
/// (LoadSource_VR.InteriorTex[carId + "_" + seat], named as in AR); the viewer's rig stands in the
/// ball while in the car. Each change fades through the black InOutCarSkyBox.
/// </summary>
public class CarInOutChangeSeatComponent : BaseComponent
{
    private string currentSeat = "main";
    private ENV_VR env;
    private LoadSource_VR loadSource;
    private ChangeSeat_VR changeSeat;
    private BtnChangeMusic music;
    private Vector3 outPosition;
    private Quaternion outRotation;
    private float fadeTime = 0.5f;

    public CarInOutChangeSeatComponent()
    {
        componentType = COMPONENT_TYPE.CarInOutChangeSeatComponent;
    }

    /// <summary>
    /// Lower-case seat name: "main", "second" or "back".
    /// </summary>
    public string CurrentSeat
    {
        get { return currentSeat; }
    }

    public override void InitComponent()
    {
        base.InitComponent();
        env = ENV_VR.Instance();
        loadSource = LoadSourceManager.Instance().CurrentLoadSource as LoadSource_VR;
        changeSeat = env.CarInMenuCanvas.GetComponent<ChangeSeat_VR>();
        music = env.InCar.Find("Music/OpenMusicList").GetComponent<BtnChangeMusic>();
    }

    /// <summary>
    /// Enters at the main seat. InCar is shown before GlobalControl.InCar is set, so the music
    /// group starts at "main" (BtnChangeMusic.OnEnable).
    /// </summary>
    public IEnumerator InCar()
    {
        yield return FadeOut();
        outPosition = env.CardboardMain.position;
        outRotation = env.CardboardMain.rotation;
        env.OutCar.gameObject.SetActive(false);
        env.InCar.gameObject.SetActive(true);
        env.ActiveOutCarBtn(false);
        env.CardboardMain.position = env.InteriorBall.position;
        GlobalControl.InCar = true;
        // A frame for the in-car objects (ChangeSeat_VR) to start before their UI is switched.
        yield return null;
        SetSeat("main");
        owner.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().InCar("1");
        yield return FadeIn();
    }

    public IEnumerator OutCar()
    {
        yield return FadeOut();
        GlobalControl.InCar = false;
        env.InCar.gameObject.SetActive(false);
        env.OutCar.gameObject.SetActive(true);
        env.ActiveOutCarBtn(true);
        env.CardboardMain.position = outPosition;
        env.CardboardMain.rotation = outRotation;
        owner.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().OutCar("1");
        yield return FadeIn();
    }

    public IEnumerator ChangeSeat(string seat)
    {
        yield return FadeOut();
        SetSeat(seat.ToLower());
        yield return FadeIn();
    }

    private void SetSeat(string seat)
    {
        currentSeat = seat;
        string key = owner.CarId + "_" + seat;
        if (loadSource.InteriorTex.ContainsKey(key))
        {
            env.InteriorBall.GetComponent<Renderer>().material.mainTexture = loadSource.InteriorTex[key];
        }
        changeSeat.ChangeSeatUI(seat);
        music.SetPosition(seat);
    }

    private IEnumerator FadeOut()
    {
        env.InOutCarBoxActive(true);
        yield return Fade(0f, 1f);
    }

    private IEnumerator FadeIn()
    {
        yield return Fade(1f, 0f);
        env.InOutCarBoxActive(false);
    }

    /// <summary>
    /// The box follows the rig on every step, so it surrounds the viewer after a move.
    /// </summary>
    private IEnumerator Fade(float from, float to)
    {
        for (float t = 0f; t < fadeTime; t += Time.deltaTime)
        {
            env.InOutCarBoxActive(new Color(0f, 0f, 0f, Mathf.Lerp(from, to, t / fadeTime)));
            yield return null;
        }
        env.InOutCarBoxActive(new Color(0f, 0f, 0f, to));
    }
}
