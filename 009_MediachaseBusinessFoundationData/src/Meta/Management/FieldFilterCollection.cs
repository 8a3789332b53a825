/*
 * Decides whether a field name passes an ordered list of allow and deny filters. Each FieldFilter
 * holds masks split from one string and matches when any mask passes WildcardUtil.PatternMatch.
 * Allow returns the type of the first matching filter, so list order sets precedence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[Serializable]
	public class FieldFilter
  {
    private FieldFilterType _type;
    private StringCollection _fieldsMask = new StringCollection();

    public FieldFilter(FieldFilterType type, String field)
    {
      _type = type;

      // Splitting on semicolon or comma and dropping empty pieces turns "a;b,,c" into masks a, b
      // and c; a null field throws here.
      _fieldsMask.AddRange(field.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries));
    }

    #region Properties
    public FieldFilterType Type
    {
      get
      {
        return _type;
      }
    }
    #endregion

    #region Methods
    public bool IsMatch(String fieldName)
    {
      foreach (String mask in _fieldsMask)
      {
        if (WildcardUtil.PatternMatch(fieldName, mask))
          return true;
      }

      return false;
    }
    #endregion
  }

  [Serializable]
  public class FieldFilterCollection : CollectionBase
  {
    #region FieldFilterCollection
    public FieldFilterCollection()
    {
    }
    #endregion

    #region Insert
    public void Insert(int index, FieldFilter filter)
    {
      this.List.Insert(index, filter);
    }
    #endregion

    #region Add
    public int Add(FieldFilter filter)
    {
      return this.List.Add(filter);
    }
    #endregion

    #region Remove
    public void Remove(FieldFilter filter)
    {
      this.List.Remove(filter);
    }
    #endregion

    #region this[int index]
    public FieldFilter this[int index]
    {
      get
      {
        return ((FieldFilter)(this.List[index]));
      }
    }
    #endregion

    #region IndexOf
    public int IndexOf(FieldFilter filter)
    {
      return this.List.IndexOf(filter);
    }
    #endregion

    #region Contains
    public bool Contains(FieldFilter filter)
    {
      return this.List.Contains(filter);
    }
    #endregion

    #region Allow
    public bool Allow(String fieldName)
    {
      foreach (FieldFilter filter in this)
      {
        // The first match wins: if a Deny filter and a later Allow filter both match, the name is
        // denied.
        if (filter.IsMatch(fieldName))
          return (filter.Type == FieldFilterType.Allow);
      }
    
      // An unmatched name is allowed only when no filters exist, so any non-empty list denies it.
      return (this.Count == 0);
    }
    #endregion

    #region Deny
    public bool Deny(String fieldName)
    {
      // Exact negation of Allow, so an empty collection denies nothing.
      return !Allow(fieldName);
    }
    #endregion
  }
}
