/// <summary>
/// The upgrade pointers: after a claimed reward they point at the depth and sack upgrades until
/// each has been used once. The used state is saved.
/// </summary>
public class TutorialController : Singleton<TutorialController>
{
    public bool IsTutorialMode()
    {
        return !DatabaseManager.GetBool("isDepthTutorialDone", false) || !DatabaseManager.GetBool("isGemBucketTutorialDone", false);
    }

    public void RewardedAdded()
    {
        if (!DatabaseManager.GetBool("isDepthTutorialDone", false))
        {
            EventManager.DoFireShowDepthTutorialEvent();
        }

        if (!DatabaseManager.GetBool("isGemBucketTutorialDone", false))
        {
            EventManager.DoFireShowGemBucketTutorialEvent();
        }
    }

    public void DepthUpgraded()
    {
        DatabaseManager.SetBool("isDepthTutorialDone", true);
    }

    public void GemBucketUpgraded()
    {
        DatabaseManager.SetBool("isGemBucketTutorialDone", true);
    }
}
