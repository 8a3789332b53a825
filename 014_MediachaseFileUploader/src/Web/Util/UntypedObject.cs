using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace Mediachase.FileUploader.Web.Util
{
	/// <summary>
	/// Reflection helpers for reading, writing and calling members by name.
	/// 
	/// Binding flags can be passed to various Get and Set methods but default to
	/// all reasonable access.
	/// </summary>
	public struct UntypedObject
	{
		public readonly static BindingFlags k_all_access = 
			BindingFlags.Instance | BindingFlags.Public | 
			BindingFlags.Static | BindingFlags.NonPublic;

		public readonly static BindingFlags k_all_nonstatic_access = 
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public readonly static MemberTypes k_all_data =
			MemberTypes.Field | MemberTypes.Property;

		/// <summary>
		/// Recursively evaluate an expression against the passed data context.
		/// Defaults to allowing reflection access to all fields.
		/// </summary>
		public static object GetExpression(object data, string expression)
		{
			return GetExpression(data, expression, k_all_access);
		}

		/// <summary>
		/// Recursively evaluate an expression against the passed data context.
		/// </summary>
		public static object GetExpression(object data, string expression, 
			BindingFlags binding_flags)
		{
			// Each dot-separated segment is resolved against the result of the previous one, so
			// "A.B.C" reads A on data, then B on that, then C. An empty expression yields one
			// empty segment.
			string[] properties = expression.Trim().Split('.');
			object intermediate = data;
			object segmentValue = null;
			// The loop stops early once a segment resolves to null, so a missing member anywhere
			// in the chain returns null instead of throwing.
			for(int i = 0; i < properties.Length && null != intermediate; 
				intermediate = segmentValue, i++)
			{
				segmentValue = null;
				string property = properties[i];
				segmentValue = GetData(intermediate, binding_flags, property);
				// Reflection lookup is tried first. Dictionary keys are consulted only when no
				// field or property of that name gives a non-null value.
				if(null == segmentValue && intermediate is IDictionary)
					segmentValue = (intermediate as IDictionary)[property];
				
				if(null == segmentValue)
				{
					try
					{
						// This is the last fallback for each segment. Any exception from
						// DataBinder.Eval is swallowed, leaving segmentValue null, which ends the walk.
						segmentValue = System.Web.UI.DataBinder.Eval(intermediate, 
							property);
					}
					catch {}
				}
			}
			// After the loop, intermediate holds the value of the last segment, or null if any
			// step failed.
			return intermediate;
		}

		/// <summary>
		/// Get a property value from an object using reflection.
		/// </summary>
		public static object GetProperty(object obj, string name)
		{
			PropertyInfo pi = Details.FindProperty(obj, name, k_all_access);
			return Details.GetValue(obj, pi);
		}

		/// <summary>
		/// Get a property value from an object using reflection.
		/// </summary>
		public static object GetProperty(object obj, 
			BindingFlags binding_flags, string name)
		{
			PropertyInfo pi = Details.FindProperty(obj, name, binding_flags);
			return Details.GetValue(obj, pi);
		}

		/// <summary>
		/// Get a field value from an object using reflection.
		/// </summary>
		public static object GetField(object obj, string name)
		{
			FieldInfo fi = Details.FindField(obj, name, k_all_access);
			return Details.GetValue(obj, fi);
		}

		/// <summary>
		/// Get a field value from an object using reflection.
		/// </summary>
		public static object GetField(object obj, 
			BindingFlags binding_flags, string name)
		{
			FieldInfo fi = Details.FindField(obj, name, binding_flags);
			return Details.GetValue(obj, fi);
		}

		/// <summary>
		/// Get a data (property, field) value from an object using reflection.
		/// </summary>
		public static object GetData(object obj, string name)
		{
			MemberInfo mi = Details.FindMember(obj, name, k_all_data, 
				k_all_access);
			return Details.GetValue(obj, mi);
		}

		/// <summary>
		/// Get a data (property, field) value from an object using reflection.
		/// </summary>
		public static object GetData(object obj, 
			BindingFlags binding_flags, string name)
		{
			MemberInfo mi = Details.FindMember(obj, name, k_all_data, 
				binding_flags);
			return Details.GetValue(obj, mi);
		}

		/// <summary>
		/// Get a data (property, field) value from a static class using reflection.
		/// </summary>
		public static object GetStaticData(Type t, string name)
		{
			MemberInfo mi = Details.FindMember(t, name, k_all_data, 
				k_all_access);
			return Details.GetValue(null, mi);
		}

		/// <summary>
		/// Recursively evaluate an expression against the passed data context.
		/// Defaults to allowing reflection access to all fields.
		/// </summary>
		public static void SetExpression(object data, 
			object value, string expression)
		{
			SetExpression(data, value, expression, k_all_access);
		}

		/// <summary>
		/// Recursively evaluate an expression against the passed data context.
		/// </summary>
		public static void SetExpression(object data, object value, 
			string expression, BindingFlags binding_flags)
		{
			string[] properties = expression.Trim().Split('.');
			object intermediate = data;
			MemberInfo mi = null;
			PropertyDescriptor pd = null;
			// The loop advances intermediate to the previous segment's value before resolving the
			// current name. After the loop, intermediate is therefore the owner of the last
			// member, not its value.
			for(int i = 0; i < properties.Length && null != intermediate; i++)
			{
				// The member found in the previous pass is read here, one step behind. For "A.B"
				// this reads A on data before B is looked up on it.
				if(null != mi)
					intermediate = Details.GetValue(intermediate, mi);
				else if(null != pd)
					intermediate = pd.GetValue(intermediate);
				if(null == intermediate)
					break;

				string property = properties[i];
				mi = Details.FindMember(intermediate, property, 
					k_all_data, binding_flags);
				// When reflection finds no field or property, the TypeDescriptor property search
				// is used, ignoring case. Exceptions from that lookup are swallowed.
				if(null == mi)
				{
					try
					{
						pd = TypeDescriptor.GetProperties(
							intermediate).Find(property, true);
					}
					catch {}
				}
			}

			// A reflected member takes precedence over a descriptor. If neither resolved, or the
			// owner is null, the call does nothing.
			if(null != mi && null != intermediate)
			{
				Details.SetValue(intermediate, mi, value);
				return;
			}
			else if(null != pd && null != intermediate)
			{
				pd.SetValue(intermediate, value);
			}
		}

		/// <summary>
		/// Set a property value from an object using reflection.
		/// </summary>
		public static void SetProperty(object obj, string name, object value)
		{
			PropertyInfo pi = Details.FindProperty(obj, name, k_all_access);
			// FindProperty returns null for a missing name, so this throws a
			// NullReferenceException rather than ignoring the call.
			pi.SetValue(obj, value, null);
		}

		/// <summary>
		/// Set a property value from an object using reflection.
		/// </summary>
		public static void SetProperty(object obj, BindingFlags binding_flags, 
			string name, object value)
		{
			PropertyInfo pi = Details.FindProperty(obj, name, binding_flags);
			pi.SetValue(obj, value, null);
		}

		/// <summary>
		/// Set a field value from an object using reflection.
		/// </summary>
		public static void SetField(object obj, string name, object value)
		{
			FieldInfo fi = Details.FindField(obj, name, k_all_access);
			Details.SetValue(obj, fi, value);
		}

		/// <summary>
		/// Set a field value from an object using reflection.
		/// </summary>
		public static void SetField(object obj, BindingFlags binding_flags, 
			string name, object value)
		{
			FieldInfo fi = Details.FindField(obj, name, binding_flags);
			Details.SetValue(obj, fi, value);
		}

		/// <summary>
		/// Set a data (field or property) member using reflection.
		/// </summary>
		public static void SetData(object obj, string name, object value)
		{
			MemberInfo mi = Details.FindMember(obj, name, k_all_data, 
				k_all_access);
			Details.SetValue(obj, mi, value);
		}

		/// <summary>
		/// Set a data (field or property) member using reflection.
		/// </summary>
		public static void SetData(object obj, BindingFlags binding_flags, 
			string name, object value)
		{
			MemberInfo mi = Details.FindMember(obj, name, k_all_data, 
				binding_flags);
			Details.SetValue(obj, mi, value);
		}

		/// <summary>
		/// Set a data (field or property) member using reflection.
		/// </summary>
		public static void SetStaticData(Type t, string name, object value)
		{
			MemberInfo mi = Details.FindMember(t, name, k_all_data, 
				k_all_access);
			Details.SetValue(null, mi, value);
		}

		/// <summary>
		/// Call a method at runtime using reflection.
		/// </summary>
		public static object CallMethod(object obj, string name, 
			params object[] argv)
		{
			MethodInfo mi = Details.FindMember(obj, name, 
				MemberTypes.Method, k_all_access) as MethodInfo;
			// A missing method name makes mi null and Invoke throws. When names are overloaded,
			// the first match returned by GetMember is used whatever argv holds.
			return mi.Invoke(obj, argv);
		}
		
		/// <summary>
		/// Call a method at runtime using reflection.
		/// </summary>
		public static object CallMethod(object obj, 
			BindingFlags binding_flags, string name, params object[] argv)
		{
			MethodInfo mi = Details.FindMember(obj, name, 
				MemberTypes.Method, binding_flags) as MethodInfo;
			return mi.Invoke(obj, argv);
		}

		/// <summary>
		/// Call a static class method at runtime using reflection.
		/// </summary>
		public static object CallStaticMethod(Type t, string name, 
			params object[] argv)
		{
			MethodInfo mi = Details.FindMember(t, name, 
				MemberTypes.Method, k_all_access) as MethodInfo;
			return mi.Invoke(null, argv);
		}
		
		/// <summary>
		/// Call a specific overloaded method at runtime using reflection.
		/// </summary>
		public static object CallMethodWithSignature(object obj, string name, 
			Type[] signature, params object[] argv)
		{
			// Only the overload whose parameter types match signature exactly, position by
			// position, is chosen. Derived or assignable types do not match.
			MethodInfo mi = Details.FindMember(obj, name, signature, 
				MemberTypes.Method, k_all_access);
			return mi.Invoke(obj, argv);
		}

		/// <summary>
		/// Shared lookup and access helpers. GetValue turns every failure into null, while SetValue
		/// silently skips read-only properties and non-data members.
		/// </summary>
		private class Details
		{
			public static MethodInfo FindMember(
				object obj, string member_name, Type[] signature,
				MemberTypes mt, BindingFlags bf)
			{
				foreach(MemberInfo m in FindMembers(obj, member_name, mt, bf))
				{
					if(m is MethodInfo && CompareSignature(signature, 
						(m as MethodInfo).GetParameters()))
						return m as MethodInfo;
				}
				return null;
			}

			private static bool CompareSignature(Type[] signature, ParameterInfo[] pi)
			{
				// A null signature matches only a null parameter array. A method with no
				// parameters reports an empty array, so matching it needs an empty Type[] rather
				// than null.
				if(null == signature && null == pi) return true;
				if(null == signature || null == pi) return false;
				if(signature.Length != pi.Length) return false;
				for(int i = 0; i < signature.Length; i ++)
				{
					if(signature[i] != pi[i].ParameterType)
						return false;
				}
				return true;
			}

			public static MemberInfo FindMember(object obj, string member_name, 
				MemberTypes mt, BindingFlags bf)
			{
				MemberInfo[] mis = FindMembers(obj, member_name, mt, bf);
				if(null == mis || 1 > mis.Length)
					return null;
				return mis[0];
			}

			public static MemberInfo FindMember(Type t, string member_name, 
				MemberTypes mt, BindingFlags bf)
			{
				MemberInfo[] mis = FindMembers(t, member_name, mt, bf);
				if(null == mis || 1 > mis.Length)
					return null;
				return mis[0];
			}

			private static MemberInfo[] FindMembers(object obj, string member_name, 
				MemberTypes mt, BindingFlags bf)
			{
				return FindMembers(obj.GetType(), member_name, mt, bf);
			}

			/// <summary>
			/// The search climbs BaseType until a level yields any match, then returns only that
			/// level's matches. Private members of base classes, which GetMember on a derived type
			/// does not report, can be reached this way.
			/// </summary>
			private static MemberInfo[] FindMembers(Type ti, string member_name, 
				MemberTypes mt, BindingFlags bf)
			{
				MemberInfo[] mis = null;
				do
				{
					mis = ti.GetMember(member_name, mt, bf);
					if(null != mis && 1 <= mis.Length)
						break;
					ti = ti.BaseType;
				}
				while(null != ti);
				// If nothing matches at any level, this returns the empty array from the last
				// level checked (object), not null.
				return mis;
			}

			public static PropertyInfo FindProperty(object obj, 
				string member_name, BindingFlags bf)
			{
				MemberInfo mi = FindMember(obj, member_name, 
					MemberTypes.Property, bf);
				return mi as PropertyInfo;
			}

			public static FieldInfo FindField(object obj, 
				string member_name, BindingFlags bf)
			{
				MemberInfo mi = FindMember(obj, member_name, 
					MemberTypes.Field, bf);
				return mi as FieldInfo;
			}

			public static void SetValue(object obj, MemberInfo mi, object value)
			{
				switch(mi.MemberType)
				{
					case MemberTypes.Field:
						(mi as FieldInfo).SetValue(obj, value);
						break;
					case MemberTypes.Property:
						// A property without a setter is skipped without error, so writes to
						// read-only properties are lost silently.
						if((mi as PropertyInfo).CanWrite)
							(mi as PropertyInfo).SetValue(obj, value, null);
						break;
					default:
						break;
				}
			}

			public static Type GetType(MemberInfo mi)
			{
				if(null == mi)
					return null;

				switch(mi.MemberType)
				{
					case MemberTypes.Field:
						return (mi as FieldInfo).FieldType;
					case MemberTypes.Property:
						return (mi as PropertyInfo).PropertyType;
					default:
						break;
				}
				return null;
			}

			/// <summary>
			/// A null member, a non-data member, or any exception thrown by the getter all produce
			/// null. Callers cannot tell a null value from a failed read.
			/// </summary>
			public static object GetValue(object obj, MemberInfo mi)			
			{
				try
				{
					if(null == mi)
						return null;

					switch(mi.MemberType)
					{
						case MemberTypes.Field:
							return (mi as FieldInfo).GetValue(obj);
						case MemberTypes.Property:
							return (mi as PropertyInfo).GetValue(obj, null);
						default:
							break;
					}
				}
				catch
				{
					return null;
				}
				return null;
			}
		}


		/// <summary>
		/// Helper method to construct objects for which there is no 
		/// assembly reference, at runtime, using reflection.
		/// </summary>
		public static object CreateObject(string assembly_name, 
			string type_name, params object[] args)
		{
			return CreateObject(Assembly.Load(assembly_name), type_name, args);
		}

		/// <summary>
		/// Helper method to construct objects for which there is no 
		/// assembly reference, at runtime, using reflection.
		/// </summary>
		public static object CreateObject(Assembly assembly, 
			string type_name, params object[] args)
		{
			return CreateObject(assembly, type_name, 
				k_all_nonstatic_access, args);
		}

		/// <summary>
		/// Helper method to construct objects for which there is no 
		/// assembly reference.
		/// </summary>
		public static object CreateObject(Assembly assembly, 
			string type_name, BindingFlags bf, params object[] args)
		{
			// A null return from GetType, because the name is not found in the assembly, surfaces
			// as an exception from CreateInstance. Constructor overload selection is based on the
			// runtime types of args.
			return Activator.CreateInstance(
				assembly.GetType(type_name), bf, null, args, null);
		}

		/// <summary>
		/// Helper comparison method for comparing non-commutable data types.
		/// </summary>
		public static bool IsEqualByProperties(object obj1, 
			object obj2, string[] property_names)
		{
			// Both objects must be non-null and of the exact same runtime type. A subclass
			// instance never compares equal to its base type here.
			if(obj1.GetType() != obj2.GetType())
				return false;
			foreach(string property in property_names)
			{
				// A property that is missing on the type reads as null on both sides, so it counts
				// as equal rather than failing.
				if(!object.Equals(
					UntypedObject.GetProperty(obj1, property),
					UntypedObject.GetProperty(obj2, property)))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Instance form: wraps one target so fields or properties can be read and written through
		/// the indexer with all access flags.
		/// </summary>
		private object obj_;
		public UntypedObject(object obj)
		{
			obj_ = obj;
		}

		public object this[string name]
		{
			get
			{ 
				// A missing member name reads as null.
				return Details.GetValue(obj_, 
					Details.FindMember(obj_, name, 
					MemberTypes.Field | MemberTypes.Property, k_all_access));
			}
			set
			{
				// A missing member name gives SetValue a null member, which throws on
				// mi.MemberType.
				Details.SetValue(obj_, 
					Details.FindMember(obj_, name, 
					MemberTypes.Field | MemberTypes.Property, k_all_access), 
					value);
			}
		}

		public bool Has(string name)
		{
			return (Details.FindMember(obj_, name, 
				MemberTypes.Field | MemberTypes.Property, k_all_access) != null);
		}
	}
}
