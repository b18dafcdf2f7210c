/// <summary>
/// Plain record of one package offer, with gem rewards and look ids kept as '%'-separated strings.
/// </summary>
public class PackageItemData
{
    public string id;
    public int seq;
    public string name;
    public string imageName;
    public string priceBefore;
    public string priceAfter;
    public string rewardGem;
    public string rewardLookId;
    public string stringDescription;
}
