/*
 * Holds the app's shared state as static fields that any script reads and writes directly, with no
 * events or locking. For example, FormUI writes the chosen province and city here before its next
 * server request, and ChangeCar writes CAR_ID before the new car loads. Fields with no initializer
 * start as null, false or 0.
 */
using System.Collections.Generic;

/// <summary>
/// Global state: user, car, mode, bundle names and server addresses.
/// </summary>
public static class GlobalControl
{
    // Server; UrlAll is the bundle root, holding one folder per platform.
    public static string ROOTurl = "http://app.example/";
    /// <summary>
    /// UrlAll is built from ROOTurl once, when the class is first used, so assigning ROOTurl
    /// afterwards leaves UrlAll on the old root.
    /// </summary>
    public static string UrlAll = ROOTurl + "bundles/";

    // Car and media (the media XML in Resources is named by appId)
    public static string CAR_ID = "car01";
    /// <summary>
    /// appId, factory and sdkVersion have defaults, while SeriesId and the ids after it start null.
    /// </summary>
    public static string appId = "taldatix";
    public static string factory = "1";
    public static string SeriesId;
    public static string sdkVersion = "1.0";
    public static string operation;
    public static string uniqueID;
    public static string bundleId;

    // Mode
    public static string AppMode;
    public static string AppModeNote;
    public static string SceneName;
    public static bool newDown;
    /// <summary>
    /// InCarManager sets InCar on entering and leaving the interior ball, and while it is true its
    /// Update keeps the ball on the AR camera.
    /// </summary>
    public static bool InCar;
    public static bool vrMode;
    public static int NetSelect;

    // User
    public static bool isOnLine;
    public static string token;
    public static string userID;
    public static string tele;
    public static string code;
    public static string userName;
    public static string formTele;
    public static string agencyID;
    public static string choiceCarID;

    // Location
    public static string lonlat;
    /// <summary>
    /// city_id and city, like provinceId and province, are set by FormUI from the chosen dropdown
    /// entry. Each is taken from the list entry one before the option index, since option 0 is the
    /// placeholder.
    /// </summary>
    public static string city_id;
    public static string provinceId;
    public static string province;
    public static string city;

    // Documents and permission
    public static Dictionary<string, DocumentInfo> DocumentDic;
    /// <summary>
    /// permission is null until some code assigns it. Its switches are strings, on only when equal
    /// to "1".
    /// </summary>
    public static Permission permission;
    public static string ShuomingContent_car;
    public static string ShuomingContent_car_sub;
    public static string ShuomingContent_base;
    public static string ShuomingContent_base_sub;

    // Bundles, filled by XmlToObj.MediaInfo (public)
    public static string SceneBundlePath;
    public static string SceneBundleName;
    public static string loadFileSizeAndroid;
    public static string loadFileSizeIOS;
    public static string DriveMovieBundlePath;
    public static string DriveMovieBundleName;
    public static string DriveMovieName;
    public static string HotPointSoundBundlePath;
    public static string HotPointSoundBundleName;
    public static string HotPointTextureBundlePath;
    public static string HotPointTextureBundleName;
    public static string HotPointFormBundlePath;
    public static string HotPointFormBundleName;
    public static string InteriorTextureBundlePath;
    public static string InteriorTextureBundleName;

    // Bundles (vr)
    public static string CarColorBundlePath_VR;
    public static string CarColorBundleName_VR;
    public static string ModifyBundlePath_VR;
    public static string ModifyBundleName_VR;

    // Bundles (ar)
    public static string FormBundlePath_AR;
    public static string FormBundleName_AR;
    public static string FormName_AR;
    public static string SoundBundlePath_AR;
    public static string SoundBundleName_AR;
    public static string CarTestBundlePath_AR;
    public static string CarTestBundleName_AR;

    // Interface paths, relative to ROOTurl
    public static string codeURL;
    public static string loginURL;
    public static string tokenURL;
    public static string bookTestDriveURL;
    public static string teleURL;
    public static string BillBookCarURL;
    public static string initURL;
    public static string operationURL;
    public static string ssssInfoURL;
    public static string ssssInfoURL_VR;
    public static string carTypeURL;
    public static string cityProvinceURL;
    public static string enquiryURL;
    public static string getProvincesURL;
    public static string getCitiesURL;
    public static string infoDownloadUseURL;
    public static string heartbeatsURL;
}
