/*
 * Reads a comma-separated file of product-code and asset-name pairs into AssetMapping objects, all
 * within the constructor. The header row decides the column order for two-column rows. Rows with
 * three or more cells are read as code, name and sort order, and are marked as non-product. Cells
 * are split at every comma with no quoting, so a comma inside a value shifts the columns.
 */
using System.Collections.Generic;
using System.IO;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using System;

namespace Mediachase.Commerce.Assets.Import
{
    public class CsvReader
    {
        private Func<string[], AssetMapping> _createEntry;
        private readonly List<AssetMapping> _entries = new List<AssetMapping>();

        public CsvReader(string path)
        {
            using (var inputReader = File.OpenText(path))
            {
                ReadFirstRow(inputReader);
                while (!inputReader.EndOfStream)
                {
                    var assetMapping = ParseRow(inputReader);

                    if (assetMapping != null)
                        _entries.Add(assetMapping);
                }
            }
        }
        public int TotalEntries { get; private set; }

        public IEnumerable<AssetMapping> Entries()
        {
            return _entries;
        }

        private void ReadFirstRow(StreamReader stream)
        {
            var row = ReadRow(stream);
            if (row == null)
                throw new InvalidDataException("The first row must contain at least two headers separated by a comma");

            // A header whose first cell starts with "asset" in any case puts the asset name first
            // and the code second; e.g. header "AssetName,Code" and row "a.jpg,P1" give
            // ProductCode "P1" and AssetName "a.jpg".
            if (row[0].StartsWith("asset", StringComparison.OrdinalIgnoreCase))
                _createEntry = elm => new AssetMapping(elm[1], elm[0]);
            else
                _createEntry = elm => new AssetMapping(elm[0], elm[1]);
        }

        private AssetMapping ParseRow(StreamReader stream)
        {
            var row = ReadRow(stream);
            if (row == null)
                return null;
            // int.Parse throws on a third cell that is not an integer, and that aborts the whole
            // read.
            if (row.Length > 2)
                return new AssetMapping(row[0], row[1], int.Parse(row[2]), false);

            return _createEntry(row);
        }

        private string[] ReadRow(StreamReader stream)
        {
            var line = stream.ReadLine();
            // Blank lines and lines with fewer than two cells return null and are skipped after
            // the header; TotalEntries counts only the rows that pass, the header included.
            if (string.IsNullOrEmpty(line))
                return null;

            var cells = line.Split(',');
            if (cells.Length < 2)
                return null;

            TotalEntries++;
            return cells;
        }
    }
}
