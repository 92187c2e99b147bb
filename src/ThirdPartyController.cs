/// <summary>
/// Holds the service wrappers: ads, analytics, billing, support, sign-in and cloud save, local
/// notifications.
/// </summary>
public class ThirdPartyController : Singleton<ThirdPartyController>
{
	public AdmobController admobController;
	public AnalyticsController analyticsController;
	public IAppController iAppController;
	public SupportController supportController;
	public PlayServicesController playServicesController;
	public LocalNotificationController localNotificationController;

	/// <summary>
	/// Creates the six wrappers and initializes each.
	/// </summary>
	public void Initialize()
	{
		admobController = new AdmobController();
		analyticsController = new AnalyticsController();
		iAppController = new IAppController();
		supportController = new SupportController();
		playServicesController = new PlayServicesController();
		localNotificationController = new LocalNotificationController();

		admobController.Initialize();
		analyticsController.Initialize();
		iAppController.Initialize();
		supportController.Initialize();
		playServicesController.Initialize();
		localNotificationController.Initialize();
	}
}
