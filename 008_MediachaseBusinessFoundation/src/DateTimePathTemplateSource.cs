using System;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// This template source provides DateTime values which contain beging and end of periods
	/// </summary>
	public class DateTimePathTemplateSource : IPathTemplateSource
	{
		#region Constructors
		public DateTimePathTemplateSource()
		{
		} 
		#endregion

		#region GetValue
		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="key">The parameter key.</param>
		/// <returns>Value depending on provided key.</returns>
		public virtual object GetValue(string key)
		{
			if (key != null)
			{
				switch (key)
				{
					case "Today":
					case "TodayStart":
						return DateTime.Today;
					case "Yesterday":
					case "YesterdayStart":
						return DateTime.Today.AddDays(-1);

					case "ThisWeek":
					case "ThisWeekStart":
						// The week starts on Monday: DayOfWeek counts Sunday as 0, so it is shifted
						// to count from Monday; on a Wednesday (3) this goes back 2 days, and on a
						// Sunday it goes back 6 days.
						return DateTime.Today.AddDays(-(((int)DateTime.Now.DayOfWeek + 6) % 7));
					case "LastWeek":
					case "LastWeekStart":
						return DateTime.Today.AddDays(-(((int)DateTime.Now.DayOfWeek + 6) % 7) - 7);

					case "ThisMonth":
					case "ThisMonthStart":
						// Day is 1-based, so on the 15th this subtracts 14 days to reach the 1st.
						return DateTime.Today.AddDays(1 - DateTime.Now.Day);
					case "LastMonth":
					case "LastMonthStart":
						return DateTime.Today.AddDays(1 - DateTime.Now.Day).AddMonths(-1);

					case "ThisYear":
					case "ThisYearStart":
						// On 10 February (DayOfYear 41) this subtracts 40 days to land on 1
						// January.
						return DateTime.Today.AddDays(1 - DateTime.Now.DayOfYear);
					case "LastYear":
					case "LastYearStart":
						return DateTime.Today.AddDays(1 - DateTime.Now.DayOfYear).AddYears(-1);

					// End values are exclusive bounds: midnight at the start of the following
					// period.
					case "TodayEnd":
						return DateTime.Today.AddDays(1);

					case "YesterdayEnd":
						return DateTime.Today;

					case "ThisWeekEnd":
						return DateTime.Today.AddDays(1);
					case "LastWeekEnd":
						return DateTime.Today.AddDays(-(((int)DateTime.Now.DayOfWeek + 6) % 7));

					case "ThisMonthEnd":
						return DateTime.Today.AddDays(1);
					case "LastMonthEnd":
						return DateTime.Today.AddDays(1 - DateTime.Now.Day);

					case "ThisYearEnd":
						return DateTime.Today.AddDays(1);
					case "LastYearEnd":
						return DateTime.Today.AddDays(1 - DateTime.Now.DayOfYear);
				}
			}

			// Reached for a null key as well as for any key not listed above.
			throw new NotSupportedException(string.Format("Not supported parameter of DateTime template source, named '{0}'.", key));
		} 
		#endregion

		object IPathTemplateSource.GetValue(string key)
		{
			return this.GetValue(key);
		}
	}
}
