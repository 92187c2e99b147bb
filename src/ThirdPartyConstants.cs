/// <summary>
/// Store product ids. Index 0 is the no-ads product.
/// </summary>
public class ThirdPartyConstants
{
	public static string[] NonConsumableIApps = new string[] { "com.game.noads" };
}
