// Stands in for the CMS host framework: the store of ratings, kept in memory. The parts only read
// ratings, so here it starts, and stays, empty.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EPiServer.Common.Rating
{
    public class RatingHandler
    {
        private static readonly RatingHandler _instance = new RatingHandler();
        private readonly List<IRating> _ratings = new List<IRating>();

        public static RatingHandler Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The rating the author gave the entity, or null.
        /// </summary>
        public virtual IRating GetRating(ICommunityEntity ratedEntity, IAuthor rater)
        {
            if (ratedEntity == null)
            {
                throw new ArgumentNullException("ratedEntity");
            }
            if (rater == null)
            {
                throw new ArgumentNullException("rater");
            }
            lock (_ratings)
            {
                return _ratings.FirstOrDefault(r => r.RatedEntity.ID == ratedEntity.ID
                    && r.RatedEntity.GetEntity().UniqueID == ratedEntity.UniqueID
                    && r.Rater.EntityID == rater.EntityID);
            }
        }

        /// <summary>
        /// The average of the ratings given to the entity, 0 when it has none.
        /// </summary>
        public virtual double GetRatingAverage(ICommunityEntity ratedEntity)
        {
            if (ratedEntity == null)
            {
                throw new ArgumentNullException("ratedEntity");
            }
            lock (_ratings)
            {
                var values = _ratings.Where(r => r.RatedEntity.ID == ratedEntity.ID
                    && r.RatedEntity.GetEntity().UniqueID == ratedEntity.UniqueID).Select(r => r.RatingValue).ToList();
                return values.Count == 0 ? 0d : values.Average();
            }
        }
    }
}
