// Stands in for the CMS host framework: a page in the content tree.
using System;
using EPiServer.Security;

namespace EPiServer.Core
{
    [Serializable]
    public class PageData : ContentData, IContent
    {
        private ContentReference _contentLink = PageReference.EmptyReference;
        private AccessControlList _acl = new AccessControlList();

        public virtual string Name { get; set; }

        public virtual ContentReference ContentLink
        {
            get => _contentLink;
            set => _contentLink = value == null || value is PageReference ? value : new PageReference(value);
        }

        public virtual PageReference ParentLink { get; set; } = PageReference.EmptyReference;

        ContentReference IContent.ParentLink
        {
            get => ParentLink;
            set => ParentLink = value == null || value is PageReference ? (PageReference)value : new PageReference(value);
        }

        public virtual Guid ContentGuid { get; set; }

        public virtual int ContentTypeID { get; set; }

        public virtual bool IsDeleted { get; set; }

        public PageReference PageLink
        {
            get => (PageReference)ContentLink;
            set => ContentLink = value;
        }

        public string PageName
        {
            get => Name;
            set => Name = value;
        }

        public Guid PageGuid
        {
            get => ContentGuid;
            set => ContentGuid = value;
        }

        public int PageTypeID
        {
            get => ContentTypeID;
            set => ContentTypeID = value;
        }

        public virtual string LinkURL { get; set; }

        public virtual string URLSegment { get; set; }

        public virtual bool VisibleInMenu { get; set; } = true;

        public virtual DateTime Created { get; set; }

        public virtual DateTime Changed { get; set; }

        public virtual VersionStatus Status { get; set; }

        public virtual string LanguageBranch { get; set; }

        public string LanguageID => LanguageBranch;

        public virtual string ChangedBy { get; set; }

        /// <summary>Whether visitors see the page: published and not deleted.</summary>
        public virtual bool IsVisibleOnSite() => Status == VersionStatus.Published && !IsDeleted;

        public virtual AccessControlList GetSecurityDescriptor() => _acl;

        public override ContentData CreateWritableClone()
        {
            var clone = (PageData)base.CreateWritableClone();
            clone._acl = _acl.Copy();
            return clone;
        }
    }
}
