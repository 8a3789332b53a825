// Stands in for the CMS host framework: the rating an author gave an entity.
namespace EPiServer.Common.Rating
{
    public interface IRating
    {
        EntityReference RatedEntity { get; }

        IAuthor Rater { get; }

        double RatingValue { get; }
    }
}
