using System;
using System.Reflection;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Information about Custom Action via TriggerActionAttribute or Custom Condition via TriggerConditionAttribute attribute.
	/// </summary>
	public class TriggerMethodInfo
	{
		#region private members
		private MethodInfo _methodInfo = null;
		private ParameterInfo[] _inParams = null;
		private TriggerMethodType _type;
		private string _name = string.Empty;
		private string _description = string.Empty;
		#endregion

		#region TriggerActionMethodInfo
        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerMethodInfo"/> class.
        /// </summary>
		public TriggerMethodInfo()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TriggerMethodInfo"/> class.
		/// </summary>
		/// <param name="methodInfo">The method info.</param>
		/// <param name="type">The type.</param>
		/// <param name="name">The action name.</param>
		/// <param name="description">The action description.</param>
		public TriggerMethodInfo(MethodInfo methodInfo, TriggerMethodType type, string name, string description)
		{
			_methodInfo = methodInfo;
			// Parameters are cached once so that string arguments can be converted per call.
			_inParams = methodInfo.GetParameters();
			_type = type;
			_name = name;
			_description = description;
		} 
		#endregion

        #region Public Properties
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public MethodInfo MethodInfo
        {
            get
            {
                return _methodInfo;
            }
            set
            {
                _methodInfo = value;
            }
        }

		public ParameterInfo[] InParameters
        {
            get
            {
                return _inParams;
            }
            set
            {
                _inParams = value;
            }
        }

		public TriggerMethodType MethodType
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

        public override string ToString()
        {
            if (this.MethodInfo == null)
                return string.Empty;
            return this.MethodInfo.ToString();
        }

        #endregion

	}
}
