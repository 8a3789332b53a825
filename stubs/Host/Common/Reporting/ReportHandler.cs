// Stands in for the CMS host framework: the store of reports, kept in memory.
using System;
using System.Collections.Generic;

namespace EPiServer.Common.Reporting
{
    public class ReportHandler
    {
        private static readonly ReportHandler _instance = new ReportHandler();
        private readonly List<Report> _reports = new List<Report>();
        private int _lastId;

        public static ReportHandler Instance
        {
            get { return _instance; }
        }

        public virtual Report AddReport(Report report)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }
            lock (_reports)
            {
                report.ID = ++_lastId;
                _reports.Add(report);
            }
            return report;
        }

        /// <summary>
        /// Whether anyone has reported the entity.
        /// </summary>
        public virtual bool IsReported(IReportableEntity entity)
        {
            if (entity == null)
            {
                return false;
            }
            lock (_reports)
            {
                return _reports.Exists(report => report.ReportedEntity.GetEntity() == entity);
            }
        }
    }
}
