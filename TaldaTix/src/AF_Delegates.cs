/// <summary>
/// Callback delegate types: one without arguments, one receiving a JsonToObj.
/// </summary>
public delegate void HintCallBack();
public delegate void JTOCallback(JsonToObj jto);
