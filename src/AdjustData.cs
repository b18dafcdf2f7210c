/// <summary>
/// Plain data holder: public string fields for an id, a name and two keys, with no logic.
/// </summary>
public class AdjustData
{
    public string id;
    public string name;

    public string adjustKey;
    public string adbrixKey;
}
