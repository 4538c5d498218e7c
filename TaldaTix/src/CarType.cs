/*
 * Car type table row built from columns 1 to 3; column 0 is skipped.
 */
using UnityEngine;

public class CarType : DatasBase
{
    public int Id; //ID
    public string CarId;
    public string CarKind;

    public CarType(string[] str)
    {
        Id = int.Parse(str[1]);
        CarId = str[2];
        CarKind = str[3];
    }
}
