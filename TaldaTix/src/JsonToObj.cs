/// <summary>
/// A server reply handed to a JTOCallback. Empty or null text (a failed request) reads as null
/// from every JsonTo method. Lists come as {"data":[...]}.
/// </summary>
public class JsonToObj
{
    private class DataList<T>
    {
        public T[] data;
    }

    private string json;

    public JsonToObj(string json)
    {
        this.json = json;
    }

    public bool IsJsonNull
    {
        get { return string.IsNullOrWhiteSpace(json) || json.Trim() == "null"; }
    }

    // {"verifycode":"..."}
    public CodeJto JsonToCode()
    {
        return To<CodeJto>();
    }

    // {"ok":"1"} while the stored token is valid
    public TokenValidation JsonToToken()
    {
        return To<TokenValidation>();
    }

    // {"ret":"1","token":"...","uid":"..."}
    public LoginJto JsonToLogin()
    {
        return To<LoginJto>();
    }

    // {"ok":"1"}
    public Form JsonToForm()
    {
        return To<Form>();
    }

    // {"data":[{"id":"...","name":"..."}]}
    public CarInfo[] JsonToCarInfo()
    {
        DataList<CarInfo> list = To<DataList<CarInfo>>();
        return list == null ? null : list.data;
    }

    // {"data":[{"id":"...","name":"...","call":"...","address":"..."}]}
    public SSSSInfo[] JsonToSSSSInfo()
    {
        DataList<SSSSInfo> list = To<DataList<SSSSInfo>>();
        return list == null ? null : list.data;
    }

    // {"city_id":"...","province_id":"...","province":"...","city":"..."}
    public Location JsonToLocation()
    {
        return To<Location>();
    }

    private T To<T>() where T : class
    {
        return IsJsonNull ? null : ReadFileTool.JsonToClass<T>(json);
    }
}
