// Replies and messages read from JSON (JsonToObj, ReadFileTool, DataCompare). Field names are the JSON keys.

public class CodeJto
{
    public string verifycode;
}

public class TokenValidation
{
    public string ok;
}

public class LoginJto
{
    public string ret;
    public string token;
    public string uid;
}

public class Form
{
    public string ok;
}

public class CarInfo
{
    public string id;
    public string name;
}

public class Location
{
    public string city_id;
    public string province_id;
    public string province;
    public string city;
}

/// <summary>
/// A dealer (4S store).
/// </summary>
public class SSSSInfo
{
    public string id;
    public string name;
    public string call;
    public string address;
    public string distance;
    public string status;
    public double discount;
    public int stock;
}

public class SSSSStoreList
{
    public SSSSInfo[] data;
}

public class SceneUseResult
{
    public string ok;
}

public class HeartBeatsResult
{
    public string ok;
}

/// <summary>
/// A message from the salesperson's side; only the keys it carries are set.
/// </summary>
public class ControlUser
{
    public string colorid;
    public string transforminout;
    public string action;
    public string mainpos;
    public string showCG;
    public string type;
    public string sdp;
    public string sdpMLineIndex;
    public string salerinfos;
    public string avatar;
    public string sdpMid;
}

/// <summary>
/// Ids sent in by the host app.
/// </summary>
public class SetID
{
    public string carid;
    public string appid;
    public string username;
    public string userphone;
}

/// <summary>
/// A test-drive order.
/// </summary>
public class DealClass
{
    public string _id;
    public string item0;
    public string item1;
    public string item2;
    public string item3;
    public string item4;
    public string item5;
    public string item6;
    public string item8;
    public string item9;
    public string item10;
    public string item11;
}

/// <summary>
/// A quotation row. Quotation reads the fields by position: subject first, then item0..item25.
/// </summary>
public class BillClass
{
    public string subject;
    public string item0;
    public string item1;
    public string item2;
    public string item3;
    public string item4;
    public string item5;
    public string item6;
    public string item7;
    public string item8;
    public string item9;
    public string item10;
    public string item11;
    public string item12;
    public string item13;
    public string item14;
    public string item15;
    public string item16;
    public string item17;
    public string item18;
    public string item19;
    public string item20;
    public string item21;
    public string item22;
    public string item23;
    public string item24;
    public string item25;
}

/// <summary>
/// One topic of one car in the configuration comparison.
/// </summary>
public class CompareItem
{
    public string carID;
    public string subject;
    public string item0;
    public string item1;
    public string item2;
    public string item3;
    public string item4;
    public string item5;
    public string item6;
    public string item7;
    public string item8;
    public string item9;
    public string item10;
    public string item11;
    public string item12;
    public string item13;
    public string item14;
    public string item15;
    public string item16;
    public string item17;
    public string item18;
    public string item19;
}
