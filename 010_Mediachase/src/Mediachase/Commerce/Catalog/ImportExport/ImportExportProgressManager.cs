/*
 * Sends progress and warning messages to one callback, always with the source fixed at
 * construction. The step overloads turn an ImportSteps or ExportSteps value into a percentage of
 * that enum's member count. The double overloads pass the caller's percentage through unchanged.
 */
using System;
using Mediachase.Commerce.Catalog.ImportExport;

namespace Mediachase.Commerce.Catalog.ImportExport
{
    internal class ImportExportProgressManager
    {
        private readonly Action<object, ImportExportEventArgs> _onImportExportProgressMessage;
        private readonly object _source;

        public ImportExportProgressManager(object source, Action<object, ImportExportEventArgs> onImportExportProgressMessage)
        {
            _source = source;
            _onImportExportProgressMessage = onImportExportProgressMessage;
        }

        public void OnEvent(string message, double percentage)
        {
            this._onImportExportProgressMessage(_source, new ImportExportEventArgs(message, percentage));
        }


        public void OnEvent(string message, ExportSteps step)
        {
            // Uses the enum member's integer value as the step index; e.g. value 4 in an enum with
            // 10 members gives 4 * 100 / 10 = 40.
            var progress = GetProgressPercentForExport((int)step);
            _onImportExportProgressMessage(_source, new ImportExportEventArgs(message, progress));
        }

        public void OnEvent(string message, ImportSteps step)
        {
            var progress = GetProgressPercentForImport((int)step);
            _onImportExportProgressMessage(_source, new ImportExportEventArgs(message, progress));
        }

        public void OnWarning(string message, double percentage)
        {
            // Warnings travel through the same callback as events, told apart only by this prefix.
            message = "Warning - " + message;
            _onImportExportProgressMessage(_source, new ImportExportEventArgs(message, percentage));
        }

        public void OnWarning(string message, ImportSteps step)
        {
            OnWarning(message, GetProgressPercentForImport((int)step));
        }

        public double GetProgressPercentForExport(double currentStep)
        {
            var totalSteps = GetTotalExportSteps();
            return GetProgressPercent(currentStep, totalSteps);
        }

        public double GetProgressPercentForImport(double currentStep)
        {
            var totalSteps = GetTotalImportSteps();
            return GetProgressPercent(currentStep, totalSteps);
        }

        private double GetProgressPercent(double currentStep, int totalSteps)
        {
            // An enum with no members yields 0 rather than infinity or NaN from the double
            // division.
            if (totalSteps <= 0)
            {
                return 0;
            }

            return currentStep * 100 / totalSteps;
        }

        private int GetTotalImportSteps()
        {
            // Counted on each call through Enum.GetValues, so adding a member to the enum rescales
            // every step's percentage.
            return Enum.GetValues(typeof(ImportSteps)).Length;
        }

        private int GetTotalExportSteps()
        {
            return Enum.GetValues(typeof(ExportSteps)).Length;
        }
    }
}
