/// <summary>
/// One price row.
/// </summary>
public class PriceInfo
{
    public string price;
    public string info;

    public PriceInfo(string price, string info)
    {
        this.price = price;
        this.info = info;
    }
}

/// <summary>
/// Groups the price rows of one list; priceList stays null until something fills it.
/// </summary>
public class PriceListInfo
{
    public PriceInfo[] priceList;
}
