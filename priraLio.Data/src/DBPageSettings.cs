// The portal's data access for pages (priraLio.Data.DBPageSettings): creates a page in mp_Pages of the portal store.
using System;

namespace priraLio.Data
{
    /// <summary>
    /// Stateless data access that writes one page row into mp_Pages. Its store is PortalStore.Path,
    /// either set by a program such as the migration example or read from the PortalStore
    /// appSetting. The first insert creates the store from the shipped schema when ConnectionString
    /// is first read.
    /// </summary>
    public static class DBPageSettings
    {
        /// <summary>Adds the page and returns its new PageID.</summary>
        public static int Create(int siteId, int parentId, string pageName, string pageTitle, string skin, int pageOrder,
            string authorizedRoles, string editRoles, string draftEditRoles, string draftApprovalRoles, string createChildPageRoles,
            string createChildDraftRoles, bool requireSsl, bool allowBrowserCache, bool showBreadcrumbs, bool showChildPageBreadcrumbs,
            string pageKeyWords, string pageDescription, string pageEncoding, string additionalMetaTags, bool useUrl, string url,
            bool openInNewWindow, bool showChildPageMenu, bool hideMainMenu, bool includeInMenu, string menuImage, string changeFrequency,
            string siteMapPriority, Guid pageGuid, Guid parentGuid, bool hideAfterLogin, Guid siteGuid, string compiledMeta,
            DateTime compiledMetaUtc, bool includeInSiteMap, bool isClickable, bool showHomeCrumb, bool isPending, string canonicalOverride,
            bool includeInSearchMap, bool enableComments, bool includeInChildSiteMap, bool expandOnSiteMap, Guid pubTeamId,
            string bodyCssClass, string menuCssClass, int publishMode, Guid createdBy, string createdFromIp, string menuDescription,
            string linkRel, string pageHeading, bool showPageHeading, DateTime pubDateUtc)
        {
            // Each name in the first array lines up by index with the value at the same index in
            // the second. PortalStore.Insert turns each name into both the SQL column and the
            // parameter ":" plus that name, so adding, removing or reordering a column means
            // editing both arrays in step. The Guid arguments pageGuid, parentGuid, siteGuid,
            // pubTeamId and createdBy are written as strings. The two DateTime values go to the
            // SQLite provider as DateTime objects. The returned id is the new row's rowid, the
            // PageID a caller passes on as pageId to DBModule.AddModule.
            return PortalStore.Insert("mp_Pages",
                new[] { "SiteID", "ParentID", "PageName", "PageTitle", "Skin", "PageOrder", "AuthorizedRoles", "EditRoles", "DraftEditRoles",
                    "DraftApprovalRoles", "CreateChildPageRoles", "CreateChildDraftRoles", "RequireSSL", "AllowBrowserCache", "ShowBreadcrumbs",
                    "ShowChildPageBreadcrumbs", "PageKeyWords", "PageDescription", "PageEncoding", "AdditionalMetaTags", "UseUrl", "Url",
                    "OpenInNewWindow", "ShowChildPageMenu", "HideMainMenu", "IncludeInMenu", "MenuImage", "ChangeFrequency", "SiteMapPriority",
                    "PageGuid", "ParentGuid", "HideAfterLogin", "SiteGuid", "CompiledMeta", "CompiledMetaUtc", "IncludeInSiteMap", "IsClickable",
                    "ShowHomeCrumb", "IsPending", "CanonicalOverride", "IncludeInSearchMap", "EnableComments", "IncludeInChildSiteMap",
                    "ExpandOnSiteMap", "PubTeamId", "BodyCssClass", "MenuCssClass", "PublishMode", "CreatedBy", "CreatedFromIp",
                    "MenuDescription", "LinkRel", "PageHeading", "ShowPageHeading", "PubDateUtc" },
                new object[] { siteId, parentId, pageName, pageTitle, skin, pageOrder, authorizedRoles, editRoles, draftEditRoles,
                    draftApprovalRoles, createChildPageRoles, createChildDraftRoles, requireSsl, allowBrowserCache, showBreadcrumbs,
                    showChildPageBreadcrumbs, pageKeyWords, pageDescription, pageEncoding, additionalMetaTags, useUrl, url,
                    openInNewWindow, showChildPageMenu, hideMainMenu, includeInMenu, menuImage, changeFrequency, siteMapPriority,
                    pageGuid.ToString(), parentGuid.ToString(), hideAfterLogin, siteGuid.ToString(), compiledMeta, compiledMetaUtc,
                    includeInSiteMap, isClickable, showHomeCrumb, isPending, canonicalOverride, includeInSearchMap, enableComments,
                    includeInChildSiteMap, expandOnSiteMap, pubTeamId.ToString(), bodyCssClass, menuCssClass, publishMode,
                    createdBy.ToString(), createdFromIp, menuDescription, linkRel, pageHeading, showPageHeading, pubDateUtc });
        }
    }
}
