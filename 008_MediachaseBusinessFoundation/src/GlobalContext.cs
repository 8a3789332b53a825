using System.Web;
using System.Web.Hosting;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Holds module paths and the current user. It is cached per request in HttpContext.Items, or
	/// per thread when there is no HTTP context.
	/// </summary>
	public class GlobalContext
	{
		#region .ctor()
		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalContext"/> class.
		/// </summary>
		/// <param name="modulesDirectoryPath">The modules directory path.</param>
		public GlobalContext(string modulesDirectoryPath)
		{
			_modulesDirectoryPath = modulesDirectoryPath;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Initializes the global context.
		/// </summary>
		private static GlobalContext InitializeGlobalContext()
		{
			// The constructor argument is overwritten just below, so null here has no lasting
			// effect.
			GlobalContext context = new GlobalContext(null);
			string modulesDirectoryPath = "~/Apps/";
			// ModulesDirectoryPath ends up as the physical folder, while ModulesVirtualPath keeps
			// the app-relative "~/Apps/".
			context.ModulesDirectoryPath = HostingEnvironment.MapPath(modulesDirectoryPath);
			context.ModulesVirtualPath = modulesDirectoryPath;
			return context;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the current.
		/// </summary>
		/// <value>The current.</value>
		public static GlobalContext Current
		{
			get
			{
				// With an HTTP context the value comes only from HttpContext.Items; the
				// thread-static value is used only when there is no HTTP context.
				if (HttpContext.Current != null)
				{
					// The type's full name is the single key shared by the getter and the setter.
					GlobalContext context = HttpContext.Current.Items[typeof(GlobalContext).FullName] as GlobalContext;
					if (context == null)
					{
						context = InitializeGlobalContext();
						HttpContext.Current.Items[typeof(GlobalContext).FullName] = context;
					}
					return context;
				}

				return _current;
			}
			set
			{

				// With an HTTP context the value goes only into Items and the thread-static field
				// is left unchanged. Without one, only the thread-static field is set.
				if (HttpContext.Current != null)
					HttpContext.Current.Items[typeof(GlobalContext).FullName] = value;
				else
					_current = value;
			}
		}

		/// <summary>
		/// Gets or sets the modules virtual path.
		/// </summary>
		/// <value>The modules virtual path.</value>
		public string ModulesVirtualPath
		{
			get { return _modulesVirtualPath; }
			set { _modulesVirtualPath = value; }
		}

		/// <summary>
		/// Gets or sets the modules directory path.
		/// </summary>
		/// <value>The modules directory path.</value>
		public string ModulesDirectoryPath
		{
			get { return _modulesDirectoryPath; }
			set { _modulesDirectoryPath = value; }
		}

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        /// <value>The current user.</value>
        public UserInfo CurrentUser
        {
            get { return _currentUser; }
            set { _currentUser = value; }
        }

        #endregion
        [System.ThreadStatic()]
		private static GlobalContext _current = null;
		private string _modulesVirtualPath = null;
		private string _modulesDirectoryPath = null;
		private UserInfo _currentUser=null;
	}
}
