/// <summary>
/// One upgrade tier: its purchase price and the per-minute offline earning it grants.
/// </summary>
public class OfflineEarningUpgradeModel
{
    public double upgradeCost;
    public int offlineEarning;
}
