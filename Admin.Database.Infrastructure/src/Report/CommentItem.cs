namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Holds the comment for a log entry.
    /// </summary>
    [DataContract]
    public class CommentItem
    {
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Null input gives null rather than an empty item. CommentDate maps to Date and is copied
        /// as is, with no time zone conversion.
        /// </summary>
        public static CommentItem Convert(Admin.Server.Infrastructure.Contracts.Log.CommentItem commentItem)
        {
            if (commentItem == null)
            {
                return null;
            }

            return new CommentItem()
            {
                Comment = commentItem.Comment,
                Date = commentItem.CommentDate
            };
        }
    }

}
