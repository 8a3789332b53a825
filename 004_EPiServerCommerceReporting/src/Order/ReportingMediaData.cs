/*
 * Media content type for report files, mapped to the episerverreport extension and allowed inside
 * CommerceReportingFolder.
 */
using EPiServer.DataAnnotations;
using EPiServer.Framework.DataAnnotations;

namespace EPiServer.Commerce.Reporting.Order
{
    [ContentType(
        GUID = "4795C14A-8E03-4A1E-9B20-7034B37BC03A"
        )]
    [MediaDescriptor(ExtensionString = "episerverreport")]
    public class ReportingMediaData : MediaData
    {
    }

}
