/*
 * Imports shipping packages from streamed Package elements into a copy of the stored package
 * table. A package whose name already exists has its description and dimensions overwritten; any
 * other name is added as a new row. The table is saved periodically and once more at the end.
 */
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;


namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class PackagesReader
    {
        private readonly CatalogImportContext _context;

        public PackagesReader(CatalogImportContext context)
        {
            _context = context;
        }

        public void Read()
        {
            var itemCounter = 0;

            var workingDto = (ShippingMethodDto)ShippingManager.GetShippingPackages().Copy();
            foreach (var xPackage in _context.StreamElements("Package"))
            {
                var row = workingDto.Package.NewPackageRow();

                row.Name = xPackage.Get("Name");
                row.Description = xPackage.GetStringOrNull("Description");
                row.Width = xPackage.GetDoubleOrDefault("Width");
                row.Height = xPackage.GetDoubleOrDefault("Height");
                row.Length = xPackage.GetDoubleOrDefault("Length");

                // Doubling single quotes escapes them in the DataTable filter, so a name such as
                // O'Brien matches literally.
                var rows = workingDto.Package.Select($"Name = '{row.Name.Replace("'", "''")}'");
                if (rows.Length == 0)
                {
                    workingDto.Package.Rows.Add(row);
                    // Only new rows count, and the modulo test below also runs after updates.
                    // While the counter sits on a multiple of the frequency, such as 0 before any
                    // new row, Save runs for every element. Save writes only when changes are
                    // pending.
                    itemCounter++;
                }
                else
                {
                    var packageRow = (ShippingMethodDto.PackageRow)rows[0];

                    // An element that lacks a field clears it on the stored package instead of
                    // keeping the old value.
                    packageRow.Description = row.IsDescriptionNull() ? null : row.Description;

                    if (row.IsWidthNull())
                        packageRow.SetWidthNull();
                    else packageRow.Width = row.Width;

                    if (row.IsHeightNull())
                        packageRow.SetHeightNull();
                    else packageRow.Height = row.Height;

                    if (row.IsLengthNull())
                        packageRow.SetLengthNull();
                    else packageRow.Length = row.Length;
                }

                if (itemCounter % _context.BatchSaveFrequencyForPackages == 0)
                    Save(workingDto);
            }

            Save(workingDto);
        }

        protected virtual void Save(ShippingMethodDto workingDto)
        {
            if (workingDto.HasChanges())
            {
                ShippingManager.SavePackage(workingDto);
            }
        }
    }
}
