/*
 * Holds group-by settings and computes per-group aggregate values for MetaObject rows.
 * GroupByElement names the field to group on, a default sorting and two lists of
 * GroupByObjectField, each with a visibility flag. GroupByFunctionEval takes such a list and keeps
 * only the entries whose ValueSource is non-empty. Each RegisterMetaObject call folds one object's
 * property values into running results, choosing MIN, MAX, SUM, AVG or COUNT by the ValueSource
 * string. SaveValues writes those results onto a target object with SetInnerValue, and Reset
 * clears them so the same instance can serve the next group.
 */
using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    #region GroupByElement

    /// <summary>
    /// A plain serializable settings holder with no logic beyond its properties, so anything
    /// assigned to its fields must itself be serializable for the object to serialize.
    /// </summary>
    [Serializable]
    public class GroupByElement
    {
        #region Private instance fields

        string _fieldName;
        SortingElementType _defaultSorting;
        /// <summary>
        /// Both lists start empty, not null, so callers can Add to them at once; the setters accept
        /// any list, including null.
        /// </summary>
        List<GroupByObjectField> _preGroupObjectFields = new List<GroupByObjectField>();
        bool _isPreGroupObjectVisible;
        List<GroupByObjectField> _postGroupObjectFields = new List<GroupByObjectField>();
        bool _isPostGroupObjectVisible;

        #endregion

        #region Public Intance Properties

        public string FieldName
        {
            get
            {
                return this._fieldName;
            }
            set
            {
                this._fieldName = value;
            }
        }

        public SortingElementType DefaultSorting
        {
            get
            {
                return this._defaultSorting;
            }
            set
            {
                this._defaultSorting = value;
            }
        }

        public bool IsPreGroupObjectVisible
        {
            get
            {
                return this._isPreGroupObjectVisible;
            }
            set
            {
                this._isPreGroupObjectVisible = value;
            }
        }

        public List<GroupByObjectField> PreGroupObjectFields
        {
            get
            {
                return this._preGroupObjectFields;
            }
            set
            {
                this._preGroupObjectFields = value;
            }
        }

        public bool IsPostGroupObjectVisible
        {
            get
            {
                return this._isPostGroupObjectVisible;
            }
            set
            {
                this._isPostGroupObjectVisible = value;
            }
        }

        public List<GroupByObjectField> PostGroupObjectFields
        {
            get
            {
                return this._postGroupObjectFields;
            }
            set
            {
                this._postGroupObjectFields = value;
            }
        }
        #endregion

        #region Constructors

        public GroupByElement()
        { }

        /// <summary>
        /// Only FieldName is set here; DefaultSorting keeps the enum's default value, both lists
        /// start empty and both visibility flags are false.
        /// </summary>
        public GroupByElement(string fieldName)
        {
            this.FieldName = fieldName;
        }
        #endregion
    }
    #endregion

    #region GroupByFunctionEval

    /// <summary>
    /// Groups the by function eval.
    /// </summary>
    public class GroupByFunctionEval
    {
        /// <summary>
        /// Maps each aggregated field name to its ValueSource string, which selects the function in
        /// RegisterMetaObject and SaveValues.
        /// </summary>
        private Dictionary<string, string> _fieldFunctionDic = new Dictionary<string, string>();
        /// <summary>
        /// Running result for each field, keyed like _fieldFunctionDic: null until a value arrives,
        /// then the current min, max or sum, a boxed int count, or for AVG a two-slot object array
        /// holding the double sum and the int count.
        /// </summary>
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupByFunctionEval"/> class.
        /// </summary>
        /// <param name="fields">The fields.</param>
        public GroupByFunctionEval(List<GroupByObjectField> fields)
        {
            foreach (GroupByObjectField gbof in fields)
            {
                // Entries with a null or empty ValueSource are left out and never aggregated.
                // Because Dictionary.Add is used, two entries with the same Name throw
                // ArgumentException.
                if (!string.IsNullOrEmpty(gbof.ValueSource))
                {
                    _fieldFunctionDic.Add(gbof.Name, gbof.ValueSource);
                    _values.Add(gbof.Name, null);
                }
            }
        }

        /// <summary>
        /// Gets the field functions.
        /// </summary>
        /// <value>The field functions.</value>
        protected Dictionary<string, string> FieldFunctions
        {
            get
            {
                return _fieldFunctionDic;
            }
        }

        /// <summary>
        /// Gets the inner values.
        /// </summary>
        /// <value>The inner values.</value>
        protected Dictionary<string, object> InnerValues
        {
            get
            {
                return _values;
            }
        }

        /// <summary>
        /// Registers the meta object.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        public void RegisterMetaObject(MetaObject metaObject)
        {
            // Results accumulate across calls until Reset, so calling this once per object in a
            // group builds that group's aggregates.
            foreach (string fieldName in this.FieldFunctions.Keys)
            {
                // The value is read for every registered field, whatever its function, before the
                // switch picks how to fold it in.
                object curValue = metaObject.Properties[fieldName].Value;

                switch (this.FieldFunctions[fieldName])
                {
                    case GroupByObjectField.AvgFunction:
                        AvgFunction(fieldName, curValue);
                        break;
                    case GroupByObjectField.CountFunction:
                        CountFunction(fieldName, curValue);
                        break;
                    case GroupByObjectField.MaxFunction:
                        MaxFunction(fieldName, curValue);
                        break;
                    case GroupByObjectField.MinFunction:
                        MinFunction(fieldName, curValue);
                        break;
                    case GroupByObjectField.SumFunction:
                        SumFunction(fieldName, curValue);
                        break;
                    // A ValueSource that matches none of the five constants is still a key in both
                    // dictionaries, but it accumulates nothing and SaveValues skips it too.
                    default:
                        break;
                }
            }
        }

        #region Functions

        /// <summary>
        /// Sums the function.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="curValue">The current value.</param>
        private void SumFunction(string fieldName, object curValue)
        {
            // Null values are ignored, so SUM covers only non-null values and stays null if every
            // value was null.
            if (curValue == null)
                return;

            if (this.InnerValues[fieldName] == null)
            {
                // The first value is stored as it came, in its own type; only from the second
                // value on does the result become a double. Example: values 2 then 3 store the int
                // 2, then the double 5.0.
                this.InnerValues[fieldName] = curValue;
            }
            else
            {
                this.InnerValues[fieldName] = InnerSumFunction(this.InnerValues[fieldName], curValue);
            }
        }

        /// <summary>
        /// Inners the sum function.
        /// </summary>
        /// <param name="arg1">The arg1.</param>
        /// <param name="arg2">The arg2.</param>
        /// <returns></returns>
        private object InnerSumFunction(object arg1, object arg2)
        {
            // Both arguments go through their ToString text and double.Parse, so any value whose
            // text parses as a number can be summed; text that does not parse throws
            // FormatException.
            return double.Parse(arg1.ToString()) + double.Parse(arg2.ToString());
        }

        /// <summary>
        /// Mins the function.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="curValue">The current value.</param>
        private void MinFunction(string fieldName, object curValue)
        {
            if (curValue == null)
                return;

            // Values that do not implement IComparable are skipped without effect.
            if (curValue is System.IComparable)
            {
                object minValue = this.InnerValues[fieldName];

                // A null stored minimum means nothing has been seen yet, so the first comparable
                // value is taken. CompareTo on two boxed values of different types, such as int
                // and double, throws ArgumentException.
                if (minValue == null || ((IComparable)curValue).CompareTo(minValue) < 0)
                {
                    this.InnerValues[fieldName] = curValue;
                }
            }
        }

        /// <summary>
        /// Maxes the function.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="curValue">The current value.</param>
        private void MaxFunction(string fieldName, object curValue)
        {
            if (curValue == null)
                return;

            if (curValue is System.IComparable)
            {
                object maxValue = this.InnerValues[fieldName];

                // Unlike MinFunction there is no null check on the stored maximum, so the first
                // value is compared against null. For built-in comparable types such as int,
                // double, string and DateTime, CompareTo(null) returns a positive number, so that
                // first value is stored.
                if (((IComparable)curValue).CompareTo(maxValue) > 0)
                {
                    this.InnerValues[fieldName] = curValue;
                }
            }
        }

        /// <summary>
        /// Counts the function.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="curValue">The current value.</param>
        private void CountFunction(string fieldName, object curValue)
        {
            // COUNT does not skip null values: every registered object adds one. Example: three
            // objects, one with a null value, give a count of 3.
            object countObject = this.InnerValues[fieldName];

            if (countObject != null)
            {
                this.InnerValues[fieldName] = ((int)countObject + 1);
            }
            else
            {
                this.InnerValues[fieldName] = 1;
            }
        }
        /// <summary>
        /// Avgs the function.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="curValue">The current value.</param>
        private void AvgFunction(string fieldName, object curValue)
        {
            if (curValue == null)
                return;

            // The stored value for an AVG field is either null or the two-slot array built below,
            // so this cast holds for anything this class stored.
            object[] avgObject = (object[])this.InnerValues[fieldName];

            if (avgObject == null)
            {
                avgObject = new object[2];
                // The first value is parsed to double so that slot 0 is always a double, which
                // SaveValues relies on when it casts it back.
                avgObject[0] = double.Parse(curValue.ToString());
                avgObject[1] = 1;
            }
            else
            {
                // Example: values 4 then 6 give the array [4.0, 1], then [10.0, 2].
                avgObject[0] = InnerSumFunction(avgObject[0], curValue);
                avgObject[1] = ((int)avgObject[1] + 1);
            }

            this.InnerValues[fieldName] = avgObject;
        }
        #endregion

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // Only the results are cleared; the field-to-function map from the constructor stays,
            // so the instance is reused for the next group.
            foreach (string fieldName in this.FieldFunctions.Keys)
                this.InnerValues[fieldName] = null;
        }

        /// <summary>
        /// Saves the values.
        /// </summary>
        /// <param name="metaObject">The meta object.</param>
        public void SaveValues(MetaObject metaObject)
        {
            foreach (string fieldName in this.FieldFunctions.Keys)
            {
                switch (this.FieldFunctions[fieldName])
                {
                    case GroupByObjectField.AvgFunction:
                        // The average is computed only here, from the running sum and count.
                        // Example: [10.0, 2] is saved as 5.0.
                        object[] avgObj = (object[])this.InnerValues[fieldName];

                        // No non-null value was registered for this field, so the average is saved
                        // as null rather than dividing by zero.
                        if (avgObj == null)
                            metaObject.Properties[fieldName].SetInnerValue(null);
                        else
                            metaObject.Properties[fieldName].SetInnerValue(((double)avgObj[0]) / ((int)avgObj[1]));

                        break;

                    case GroupByObjectField.CountFunction:
                    case GroupByObjectField.MaxFunction:
                    case GroupByObjectField.MinFunction:
                    case GroupByObjectField.SumFunction:
                        // These results are saved unchanged. A field that never received a value
                        // is saved as null, so COUNT is null rather than 0 if no object was
                        // registered.
                        metaObject.Properties[fieldName].SetInnerValue(this.InnerValues[fieldName]);
                        break;
                    // Fields whose ValueSource is not a function name leave the target property
                    // unchanged.
                    default:
                        break;
                }
            }
        }
    }
    #endregion

    #region GroupByObjectField

    /// <summary>
    /// Groups the by object field.
    /// </summary>
    [Serializable]
    public class GroupByObjectField
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// Gets or sets the value source.
        /// </summary>
        /// <value>The value source.</value>
        public string ValueSource
        {
            get
            {
                return this._valueSource;
            }
            set
            {
                this._valueSource = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the value source.
        /// </summary>
        /// <value>The type of the value source.</value>
        public ValueSourceType ValueSourceType
        {
            get
            {
                // When no type was set explicitly, the type is derived from ValueSource. Example:
                // "SUM" gives Function, while "Amount" or an empty string gives Field.
                if (this._valueSourceType == ValueSourceType.None)
                {
                    if (!ValueParameterIsFunction(this.ValueSource))
                        return ValueSourceType.Field;
                    else
                        return ValueSourceType.Function;
                }
                else
                    return this._valueSourceType;
            }
            set
            {
                this._valueSourceType = value;
            }
        }

        public bool HideChildValues
        {
            get
            {
                return _hideChildValues;
            }
            set
            {
                _hideChildValues = value;
            }
        }
        private bool _hideChildValues;
        private ValueSourceType _valueSourceType;
        /// <summary>
        /// GroupByFunctionEval and ValueParameterIsFunction match ValueSource against these exact
        /// strings.
        /// </summary>
        public const string MinFunction = "MIN";
        public const string MaxFunction = "MAX";
        public const string SumFunction = "SUM";
        public const string AvgFunction = "AVG";
        public const string CountFunction = "COUNT";

        /// <summary>
        /// Values the parameter is function.
        /// </summary>
        /// <param name="valueParameter">The value parameter.</param>
        /// <returns></returns>
        private static bool ValueParameterIsFunction(string valueParameter)
        {
            // The comparison is ordinal and case-sensitive, so "sum" is not recognised as a
            // function and counts as a field.
            if (valueParameter == AvgFunction
                || valueParameter == CountFunction
                || valueParameter == MaxFunction
                || valueParameter == MinFunction
                || valueParameter == SumFunction)
                return true;
            else
                return false;
        }
        private string _name;
        /// <summary>
        /// Starting as empty means a field built without a value source is skipped by
        /// GroupByFunctionEval, and its ValueSourceType reads as Field.
        /// </summary>
        string _valueSource = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupByObjectField"/> class.
        /// </summary>
        public GroupByObjectField()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupByObjectField"/> class.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        public GroupByObjectField(string fieldName)
        {
            this.Name = fieldName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupByObjectField"/> class.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="valueSourceType">Type of the value source.</param>
        /// <param name="valueSource">The value source.</param>
        public GroupByObjectField(string fieldName, ValueSourceType valueSourceType, string valueSource)
        {
            this.Name = fieldName;
            // An explicit type is stored as given. Passing ValueSourceType.None leaves the getter
            // to derive the type from valueSource.
            this.ValueSourceType = valueSourceType;
            this.ValueSource = valueSource;
        }

        public GroupByObjectField(string fieldName, ValueSourceType valueSourceType, string valueSource, bool hideChildValues)
        {
            this.Name = fieldName;
            this.ValueSourceType = valueSourceType;
            this.ValueSource = valueSource;
            this.HideChildValues = hideChildValues;
        }
    }
    #endregion
}
