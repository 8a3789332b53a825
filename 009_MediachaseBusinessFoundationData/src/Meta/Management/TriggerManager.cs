using EPiServer.Logging;
using Mediachase.BusinessFoundation.Data.Sql;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Manages metaObject triggers.
	/// </summary>
	public static class TriggerManager
	{
		/// <summary>
		/// Triggers are stored on each meta class under this attribute name.
		/// </summary>
		private const string MetaClassAttrName = "Triggers";

		#region private members
		/// <summary>
		/// These registries are static and are filled with no locking, so loading is expected to
		/// finish before triggers run concurrently.
		/// </summary>
		private static Dictionary<string, TriggerMethodInfo> _conditionMethodDic = new Dictionary<string, TriggerMethodInfo>();
		private static Dictionary<string, TriggerMethodInfo> _actionMethodDic = new Dictionary<string, TriggerMethodInfo>();
		private static readonly ILogger _logger = LogManager.GetLogger(typeof(TriggerManager));
		#endregion

		#region RegisterMetaObject
		/// <summary>
		/// Registers the meta object.
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		public static void Register(MetaObject metaObject)
		{
			if (metaObject == null)
				throw new ArgumentNullException("metaObject");

			// An object is queued once per data context even when it is saved several times; the
			// state kept is the one at first registration.
			if (!IsRegistered(metaObject))
				RegisterTriggerParameter(new TriggerParameter(metaObject));
		}

		/// <summary>
		/// Determines whether the specified meta obj is registered.
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		/// <returns>
		/// 	<c>true</c> if the specified meta obj is registered; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsRegistered(MetaObject metaObject)
		{
			foreach (TriggerParameter param in TriggerParameters)
			{
				// Object.Equals is used, so the MetaObject's own equality decides what counts as a
				// duplicate.
				if (Object.Equals(param.MetaObject, metaObject))
					return true;
			}

			return false;
		} 
		#endregion

		#region TriggerParameters
		private static List<TriggerParameter> TriggerParameters
		{
			get
			{
				// The pending list lives in DataContext attributes, so its scope is whatever the
				// current DataContext covers.
				List<TriggerParameter> triggerCol = DataContext.Current.Attributes.GetValue<List<TriggerParameter>>("McTriggerParameterList");
				if (triggerCol == null)
				{
					triggerCol = new List<TriggerParameter>();
					DataContext.Current.Attributes.SetValue("McTriggerParameterList", triggerCol);
				}

				return triggerCol;
			}
		}

		private static Hashtable ProcessedParameters
		{
			get
			{
				// Objects whose triggers are running right now are tracked by their ToString
				// value, to catch an object that re-enters its own triggers.
				Hashtable triggerCol = DataContext.Current.Attributes.GetValue<Hashtable>("McTriggerProcessedParameters");
				if (triggerCol == null)
				{
					triggerCol = new Hashtable();
					DataContext.Current.Attributes.SetValue("McTriggerProcessedParameters", triggerCol);
				}

				return triggerCol;
			}
		}

		/// <summary>
		/// Registers the trigger param.
		/// </summary>
		/// <param name="param">The param.</param>
		private static void RegisterTriggerParameter(TriggerParameter param)
		{
			TriggerParameters.Add(param);
		}
		#endregion

		#region Public Static Properties

		/// <summary>
        /// Gets the condition methods.
		/// </summary>
		/// <value>The condition methods.</value>
		public static TriggerMethodInfo[] ConditionMethods
		{
			get { return _conditionMethodDic.Values.ToArray(); }
		}

		/// <summary>
        /// Gets the action methods.
		/// </summary>
		/// <value>The action methods.</value>
		public static TriggerMethodInfo[] ActionMethods
		{
			get { return _actionMethodDic.Values.ToArray(); }
		}

		#endregion

        #region AssignTransactionScope
        /// <summary>
        /// Assigns the transaction scope.
        /// </summary>
        /// <param name="tran">The tran.</param>
        internal static void AssignTransactionScope(TransactionScope tran)
        {
            if (tran == null)
                throw new ArgumentNullException("tran");

            // SaveCompleted runs after the transaction ends, and gets the transaction id as its
            // state.
            tran.AddCallback(new TransactionCallback(TriggerManager.SaveCompleted), tran.SqlTransactionScope.TransactionId);
        } 
        #endregion

		#region SaveCompleted
		/// <summary>
		/// Saves the completed.
		/// </summary>
		/// <param name="isSuccessful">if set to <c>true</c> [is successful].</param>
		/// <param name="state">The state.</param>
		private static void SaveCompleted(bool isSuccessful, object state)
		{
			// Triggers never run after a rollback.
			if (isSuccessful)
			{
				object currentUser = DataContext.Current.CurrentUserId;

				try
				{
					// Triggers run as the system user. The finally block puts the caller's user
					// back even when a trigger throws.
					DataContext.Current.CurrentUserId = DataContext.SystemUser;
					CallTriggers((Guid)state);
				}
				finally
				{
					DataContext.Current.CurrentUserId = currentUser;
				}
			}
		}
		#endregion

		#region CallTriggers
		/// <summary>
		/// Call all triggers registered for current DataContext.
		/// </summary>
		public static void CallTriggers(Guid transactionUid)
		{
			// Save current context
			TriggerContext bkContext = TriggerContext.Current;

			// Init new trigger context
			TriggerContext.Current = new TriggerContext(transactionUid);
			// The previous context is restored on exit, so nested trigger calls do not leak their
			// context outward.
			try
			{
				// The pending list is taken as a copy and cleared first; objects saved by actions
				// queue new entries, and these are handled by the callbacks of the nested
				// transactions, not by this loop.
				TriggerParameter[] currentTriggerParam = TriggerParameters.ToArray();
				TriggerParameters.Clear();
				foreach (TriggerParameter param in currentTriggerParam)
				{
					string paramString = param.MetaObject.ToString();

					// Meeting an object again while its own triggers are still running means
					// recursion, so it is stopped instead of looping forever.
					if (ProcessedParameters.ContainsKey(paramString))
						throw new RecursionException();
					// The key is not removed if a trigger throws, so later calls in the same
					// context see the object as already processing.
					ProcessedParameters.Add(paramString, null);
					
					TriggerContext.Current.Parameter = param;
					try
					{
						foreach (Trigger trigger in GetTriggers(param.MetaObject.GetMetaType()))
						{
							TriggerContext.Current.Trigger = trigger;
							try
							{
								if (CheckCondition())
								{
                                    // Each action runs in its own transaction, so its saves queue
                                    // further triggers through this same mechanism.
                                    using (TransactionScope tran = DataContext.Current.BeginTransaction())
                                    {
                                        ExecuteAction();
                                        tran.Commit();
                                    }
								}
							}
							finally
							{
								TriggerContext.Current.Trigger = null;
							}
						}
					}
					finally
					{
						TriggerContext.Current.Parameter = null;
					}

					ProcessedParameters.Remove(paramString);
				}
			}
			finally
			{
				// Restore Context
				TriggerContext.Current = bkContext;
			}
		}
		#endregion

		#region CheckCondition
		/// <summary>
		/// Create and update test the state captured at registration; delete tests the object's
		/// current state.
		/// </summary>
		private static bool CheckCondition()
		{
			TriggerParameter metaParam = TriggerContext.Current.Parameter;
			Trigger trigger = TriggerContext.Current.Trigger;

			// Check rules
			if ((trigger.Create && metaParam.State == MetaObjectState.Created)
				|| (trigger.Update && metaParam.State == MetaObjectState.Modified)
				|| (trigger.Delete && metaParam.MetaObject.ObjectState == MetaObjectState.Deleted))
			{
				// An empty condition name means the trigger always fires for matching states.
				if (string.IsNullOrEmpty(trigger.ConditionName))
					return true;

				// Run Custom Job
				TriggerMethodInfo method = GetConditionMethod(trigger.ConditionName);
				// A condition name that has not been loaded blocks the trigger.
				if (method == null)
					return false;

                object retVal = method.MethodInfo.Invoke(null, GetInParemeterAsObject(method, trigger.ConditionInParameters));

				// Anything other than a bool return counts as false.
				if (retVal is bool)
					return (bool)retVal;
			}

			return false;
		} 
		#endregion

		#region ExecuteAction
		/// <summary>
		/// Executes the action.
		/// </summary>
		private static void ExecuteAction()
		{
			Trigger trigger = TriggerContext.Current.Trigger;

			if (string.IsNullOrEmpty(trigger.ActionName))
				return;

			// Run Custom Job
			TriggerMethodInfo method = GetActionMethod(trigger.ActionName);
			// An action name that has not been loaded is skipped without any error.
			if (method == null)
				return;

			method.MethodInfo.Invoke(null, GetInParemeterAsObject(method, trigger.ActionInParameters));
		}
		#endregion

		#region GetInParemeterAsObject
		private static object[] GetInParemeterAsObject(TriggerMethodInfo jobMethodInfo, List<string> inParameters)
		{
            // Stored strings are matched to method parameters by position. Fewer strings than
            // parameters makes Invoke fail; more strings than parameters fails with an index
            // exception here.
            object[] parameters = new object[inParameters.Count];
			for (int i = 0; i < inParameters.Count; i++)
				parameters[i] = AssemblyUtil.GetValueFromString(jobMethodInfo.InParameters[i].ParameterType, inParameters[i]);

			return parameters;
		} 
		#endregion

		#region StoreTriggers
		/// <summary>
		/// Gets the trigger.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="name">The name.</param>
		public static Trigger GetTrigger(string metaClassName, string name)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (name == null)
				throw new ArgumentNullException("name");

			return GetTrigger(DataContext.Current.GetMetaClass(metaClassName), name);
		}

		/// <summary>
		/// Gets the trigger.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="name">The name.</param>
		public static Trigger GetTrigger(MetaClass metaClass, string name)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (name == null)
				throw new ArgumentNullException("name");

			// Returns the first trigger with this name, or null.
			return InternalGetTriggers(metaClass).Find(delegate(Trigger t) { return t.Name == name; });
		}

		/// <summary>
		/// Gets the triggers.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		public static Trigger[] GetTriggers(string metaClassName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			return GetTriggers(DataContext.Current.GetMetaClass(metaClassName));
		}

		/// <summary>
		/// Gets the triggers.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		public static Trigger[] GetTriggers(MetaClass metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

            return InternalGetTriggers(metaClass).ToArray<Trigger>();
		}

        private static List<Trigger> InternalGetTriggers(MetaClass metaClass)
        {
            // A class with no stored triggers yields an empty list. The list is a new one, so
            // changing it does not change the stored array until SetTriggers is called.
            return new List<Trigger>(metaClass.Attributes.GetValue<Trigger[]>(MetaClassAttrName, new Trigger[0]));
        }

		/// <summary>
		/// Sets the triggers.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="triggers">The triggers.</param>
		public static void SetTriggers(string metaClassName, Trigger[] triggers)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			SetTriggers(DataContext.Current.GetMetaClass(metaClassName), triggers);
		}

		/// <summary>
		/// Sets the triggers.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="triggers">The triggers.</param>
		public static void SetTriggers(MetaClass metaClass, Trigger[] triggers)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (triggers == null)
				throw new ArgumentNullException("triggers");

			using (MetaClassManagerEditScope ms = DataContext.Current.MetaModel.BeginEdit())
			{
				metaClass.Attributes.SetValue(MetaClassAttrName, triggers);

				ms.SaveChanges();
			}
		}

		/// <summary>
		/// Adds the trigger.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="newItem">The new item.</param>
		public static void AddTrigger(string metaClassName, Trigger newItem)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			AddTrigger(DataContext.Current.GetMetaClass(metaClassName), newItem);
		}

		/// <summary>
		/// Adds the trigger.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="newItem">The new item.</param>
		public static void AddTrigger(MetaClass metaClass, Trigger newItem)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (newItem == null)
				throw new ArgumentNullException("newItem");

			// The outer edit scope holds the read, change and save together; the nested
			// SetTriggers opens its own scope inside it.
			using (MetaClassManagerEditScope ms = DataContext.Current.MetaModel.BeginEdit())
			{
				List<Trigger> newList = InternalGetTriggers(metaClass);
				newList.Add(newItem);
				SetTriggers(metaClass, newList.ToArray());

				ms.SaveChanges();
			}
		}

		/// <summary>
		/// Removes the trigger.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="oldItem">The old item.</param>
		public static void RemoveTrigger(string metaClassName, Trigger oldItem)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			RemoveTrigger(DataContext.Current.GetMetaClass(metaClassName), oldItem);
		}

		/// <summary>
		/// Removes the trigger.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="oldItem">The old item.</param>
		public static void RemoveTrigger(MetaClass metaClass, Trigger oldItem)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (oldItem == null)
				throw new ArgumentNullException("oldItem");

			using (MetaClassManagerEditScope ms = DataContext.Current.MetaModel.BeginEdit())
			{
				List<Trigger> newItem = InternalGetTriggers(metaClass);
				// Removal goes by Trigger reference equality, so the instance passed in must be
				// the stored one or nothing is removed.
				newItem.Remove(oldItem);
				SetTriggers(metaClass, newItem.ToArray());

				ms.SaveChanges();
			}
		}

		/// <summary>
		/// Removes the trigger at.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="index">The index.</param>
		public static void RemoveTriggerAt(string metaClassName, int index)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			RemoveTriggerAt(DataContext.Current.GetMetaClass(metaClassName), index);
		}

		/// <summary>
		/// Removes the trigger at.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="index">The index.</param>
		public static void RemoveTriggerAt(MetaClass metaClass, int index)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			using (MetaClassManagerEditScope ms = DataContext.Current.MetaModel.BeginEdit())
			{
				List<Trigger> item = InternalGetTriggers(metaClass);
				// An index out of range throws ArgumentOutOfRangeException.
				item.RemoveAt(index);
				SetTriggers(metaClass, item.ToArray());

				ms.SaveChanges();
			}
		}
		#endregion

		#region GetAction and Condition Methods
		/// <summary>
		/// Searches for the specified Action MethodInfo.
		/// </summary>
		/// <param name="methodName">Name of the custom action.</param>
		public static TriggerMethodInfo GetActionMethod(string methodName)
		{
			TriggerMethodInfo customActionMethodInfo = null;

			// A null name throws an ArgumentNullException from the dictionary.
			if (_actionMethodDic.TryGetValue(methodName, out customActionMethodInfo))
				return customActionMethodInfo;
			else
				return null;
		}

		/// <summary>
		/// Searches for the specified Condition MethodInfo.
		/// </summary>
		/// <param name="methodName">Name of the custom condition.</param>
		public static TriggerMethodInfo GetConditionMethod(string methodName)
		{
			TriggerMethodInfo customActionMethodInfo = null;

			if (_conditionMethodDic.TryGetValue(methodName, out customActionMethodInfo))
				return customActionMethodInfo;
			else
				return null;
		}
		#endregion

		#region LoadCustomJobMethods
		/// <summary>
		/// Loads the custom job methods.
		/// </summary>
		/// <param name="assemblyString">The assembly string.</param>
		public static void LoadTriggerMethods(string assemblyString)
		{
			if (assemblyString == null)
				throw new ArgumentNullException("assemblyString");

			LoadTriggerMethods(Assembly.Load(assemblyString));
		}

		/// <summary>
		/// Loads the custom job methods.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		public static void LoadTriggerMethods(Assembly assembly)
		{
			if (assembly == null)
				throw new ArgumentNullException("assembly");

			// Assemblies that EPiServer does not allow to be scanned are skipped without notice.
			if (!EPiServer.Framework.Initialization.AssemblyExtension.IsScanAllowed(assembly))
				return;

            Type[] types = null;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                _logger.Error("Cannot get all types from assembly " + assembly.FullName + ".", e);
                return;
            }

            LoadTriggerMethods(types);
		}

        internal static void LoadTriggerMethods(IEnumerable<Type> types)
        {
            foreach (Type type in types)
            {
                // Only public static methods are found, because they are invoked with a null
                // target.
                foreach (MethodInfo mi in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod))
                {
                    object[] attrs = mi.GetCustomAttributes(typeof(TriggerActionAttribute), false);
                    // If a method carries both attributes, only the action is registered.
                    if (attrs.Length > 0) // This is Custom Action Method
                    {
                        TriggerActionAttribute jobAttr = (TriggerActionAttribute)attrs[0];
                        TriggerMethodInfo tmi = new TriggerMethodInfo(mi, TriggerMethodType.Action, jobAttr.Name, jobAttr.Description);

                        // The first registration wins; later duplicates are silently ignored.
                        if (!_actionMethodDic.ContainsKey(tmi.Name))
                            _actionMethodDic.Add(tmi.Name, tmi);
                    }
                    else
                    {
                        attrs = mi.GetCustomAttributes(typeof(TriggerConditionAttribute), false);
                        if (attrs.Length > 0) // This is Custom Condition Method
                        {
                            TriggerConditionAttribute jobAttr = (TriggerConditionAttribute)attrs[0];
                            TriggerMethodInfo tmi = new TriggerMethodInfo(mi, TriggerMethodType.Condition, jobAttr.Name, jobAttr.Description);

                            if (!_conditionMethodDic.ContainsKey(tmi.Name))
                                _conditionMethodDic.Add(tmi.Name, tmi);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
