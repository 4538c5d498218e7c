/// <summary>
/// Phone calls logged to the server.
/// </summary>
public enum ClickLogTele
{
    SELLERPHONECALL
}
