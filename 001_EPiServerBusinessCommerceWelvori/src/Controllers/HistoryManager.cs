/*
 * Keeps a most-recent-first list of distinct, non-empty codes capped at a limit. The list is
 * loaded from and saved to a single string through MappedPPDB's key split and build helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EPiServer.Business.Commerce.Providers;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class HistoryManager
    {
        private readonly List<string> _values;
        private readonly int _limit;

        public HistoryManager(string values, int limit)
        {
            if (values == null) throw new ArgumentNullException("values", "values can not be null");

            if (limit < 1) throw new InvalidDataException("limit");
            _values = new List<string>(limit);
            _limit = limit;

            // An empty string yields an empty history. Otherwise duplicates and empty parts are
            // skipped, and no more codes are added once the limit is reached. If splitting throws
            // ArgumentOutOfRangeException, the codes added before it are kept.
            if (string.IsNullOrEmpty(values)) return;
            try
            {
                foreach (string value in MappedPPDB.SplitKey(values))
                {
                    if (!string.IsNullOrEmpty(value) && !_values.Contains(value) && _values.Count < limit) _values.Add(value);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// With limit 3 and [a, b, c], adding d gives [d, a, b], while adding b gives [b, a, c]. An
        /// empty code returns false and changes nothing.
        /// </summary>
        public bool AddHistory(string code)
        {
            if (string.IsNullOrEmpty(code)) return false;

            if (!_values.Contains(code))
            {
                if (_values.Count == _limit)
                {
                    _values.RemoveAt(_values.Count - 1); //remove last one (oldest one)
                }
            }
            else
            {
                _values.Remove(code); // remove for move it to first
            }

            //Add history item at first
            _values.Insert(0, code);
            return true;
        }

        public string History => _values.Count == 0 ? string.Empty : MappedPPDB.BuildKey(_values.ToArray());

        /// <summary>
        /// Returns a copy, so callers cannot change the stored history through it.
        /// </summary>
        public ICollection<string> StringList => _values.Count > 0 ? _values.ToList() : new List<string>(); 
    }
}
