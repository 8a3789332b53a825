// Stands in for the CMS host framework: a user's report on an entity.
using System;

namespace EPiServer.Common.Reporting
{
    public class Report
    {
        public Report(IReportableEntity reportedEntity, IAuthor author, string description)
        {
            if (reportedEntity == null)
            {
                throw new ArgumentNullException("reportedEntity");
            }
            ReportedEntity = new EntityReference(reportedEntity);
            Author = author;
            Description = description;
            Created = DateTime.Now;
        }

        public int ID { get; internal set; }

        public EntityReference ReportedEntity { get; private set; }

        public IAuthor Author { get; private set; }

        public string Description { get; private set; }

        public DateTime Created { get; private set; }
    }
}
