/// <summary>
/// Called when the user confirms an AlertUI dialog.
/// </summary>
public delegate void AlertCallBack();
