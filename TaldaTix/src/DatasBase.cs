/*
 * Empty base class shared by the table row types CarNodeTable and CarType.
 */
using UnityEngine;

public class DatasBase
{
    public DatasBase()
    {
    }
}
