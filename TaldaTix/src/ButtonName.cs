/// <summary>
/// Keys of the BtnsDic of ENV_AR and ENV_VR. Each is the name of the button's GameObject, since
/// the menus look buttons up by go.name.
/// </summary>
public class ButtonName
{
    public const string BtnModify = "btnModify";
    public const string BtnHotPoint = "btnHotPoint";
    public const string BtnEvaluate = "btnEvaluate";
    public const string BtnShare = "btnShare";
    public const string BtnBookDrive = "btnBookDrive";
    public const string BtnAgency = "btnAgency";
    public const string BtnPrice = "btnPrice";
    public const string BtnSelectCar = "btnSelectCar";
    public const string BtnRecover = "btnRecover";
    // Modify menu buttons are named "btnSecond" + the ModifyData key (ModifyDataComponent).
    public const string BtnColor = "btnSecondColor";
    public const string BtnHub = "btnSecondHub";
    // The enquiry form (EnquiryUI) is the window of the book-drive button.
    public const string BtnEnquiry = BtnBookDrive;
    // The range test reuses the acceleration button (EnduranceMileageData).
    public const string BtnAccSpeed = "btnSecondAccelerateSpeedTest";
    public const string BtnDecSpeed = "btnSecondDecelerateSpeedTest";
    public const string BtnEnduranceMileage = BtnAccSpeed;

    public const string BtnHome_VR = "btnHome";
    public const string BtnEnterCar_VR = "btnEnterCar";
    public const string BtnColor_VR = "btnColor";
    public const string BtnPrice_VR = "btnPrice";
    public const string BtnAgency_VR = "btnAgency";
}
