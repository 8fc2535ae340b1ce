namespace BRIBEVEL.Modules.AnalyticsModule {

	/// <summary>
	/// Extends IAnalyticsLogger, so LogEvent sits beside these install and session queries.
	/// Initialized has a public setter, so callers can change it apart from Initialize.
	/// ActivationDate, FirstInstallId and FirstInstallAppVersion are plain strings, and NumSessions
	/// is an int.
	/// </summary>
	public interface ITopaz : IAnalyticsLogger {
	  /// <summary>
	  /// Gets or sets wether the service has been initialized to some level
	  /// </summary>
	  /// <value>The initialized.</value>
	  bool Initialized { get; set; }
	  
	  /// <summary>
	  /// Initializes the service.
	  /// </summary>
	  void Initialize();

		/// <summary>
		/// Gets the advertising ID of the user.
		/// </summary>
		/// <value>The ad identifier.</value>
		string AdId { get; }

		/// <summary>
		/// Gets a value indicating whether this is the user first session.
		/// </summary>
		/// <value><c>true</c> if is first session; otherwise, <c>false</c>.</value>
		bool IsFirstSession { get; }

		/// <summary>
		/// Date at which the game was first launched.
		/// </summary>
		/// <value>The activation date.</value>
		string ActivationDate { get; }

		/// <summary>
		/// Gets a value indicating wether this is a reinstall or not.
		/// </summary>
		/// <value><c>true</c> if is reinstall; otherwise, <c>false</c>.</value>
		bool IsReinstall { get; }

		/// <summary>
		/// Gets the number of sessions performed by the user.
		/// </summary>
		/// <value>The sessions.</value>
		int NumSessions { get; }

		/// <summary>
		/// When the user firstly installed the game, this is App's Bundle Id
		/// </summary>
		/// <value>The first install identifier.</value>
		string FirstInstallId { get; }
		
		/// <summary>
		/// When the user firstly installed the game, this is App's version
		/// </summary>
		/// <value>The first install app version.</value>
		string FirstInstallAppVersion { get; }

		/// <summary>
		/// Sets the header modifier.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="str">String.</param>
		void SetHeaderModifier (string key, string str);
	}
}
