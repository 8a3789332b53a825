using System;

namespace Mediachase.Commerce.Engine
{
	/// <summary>
	/// Model describes where to register activity flow.
	/// </summary>
	public class ActivityFlowModel
	{
		/// <summary>
		/// Gets the activity flow name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the activity flow display name.
		/// </summary>
		/// <value>The display name.</value>
		public string DisplayName { get; }

		/// <summary>
		/// Gets the activity flow description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; }

		/// <summary>
		/// Gets a value indicating whether [legacy mode].
		/// </summary>
		/// <value><c>true</c> if [legacy mode]; otherwise, <c>false</c>.</value>
		public bool LegacyMode { get; }

		/// <summary>
		/// Gets the type of activity flow.
		/// Type must be inherited from <see cref="ActivityFlow" /> class.
		/// </summary>
		/// <value>The type of activity flow.</value>
		public Type ActivityFlowType { get; }

		/// <summary>
		/// Gets the priority. Activity flows with higher priority will appear earlier the list of activity flows.
		/// </summary>
		/// <value>The priority.</value>
		public int Priority { get; }

		/// <summary>
		/// The type is checked before config is read. With a null config, DisplayName and
		/// Description stay null, LegacyMode false and Priority 0.
		/// </summary>
		internal ActivityFlowModel(ActivityFlowConfigurationAttribute config, Type activityFlowType)
		{
			if (activityFlowType == null)
			{
				throw new ArgumentNullException("activityFlowType");
			}

			if (!typeof(ActivityFlow).IsAssignableFrom(activityFlowType))
			{
				throw new ArgumentException(
					"The activity flow type must be a sub class of " + typeof(ActivityFlow).FullName,
					"activityFlowType");
			}

			ActivityFlowType = activityFlowType;

			if (config != null)
			{
				Name = config.Name;
				DisplayName = config.DisplayName;
				Description = config.Description;
				LegacyMode = config.LegacyMode;
				Priority = config.Priority;
			}

			EnsureDefaultPropertyValue();
		}

		/// <summary>
		/// A null or empty configured name falls back to the flow type's name. A flow class
		/// "OrderFlow" with no name is registered as "OrderFlow".
		/// </summary>
		private void EnsureDefaultPropertyValue()
		{
			if (String.IsNullOrEmpty(Name))
			{
				Name = ActivityFlowType.Name;
			}
		}
	}
}
