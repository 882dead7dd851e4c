/// <summary>
/// One store of the prize-claim form's list; storeName and address name its sprites.
/// </summary>
public class StoreInformation
{
	public int storeID;
	public string storeName;
	public string address;
}
