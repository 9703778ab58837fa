// The portal's data access for modules (priraLio.Data.DBModule): adds a module to a page in mp_Modules of the portal store.
using System;

namespace priraLio.Data
{
    /// <summary>
    /// Stateless data access that writes one module row into the portal store. The target file
    /// comes from PortalStore.Path, which a program such as the migration example sets before the
    /// first call.
    /// </summary>
    public static class DBModule
    {
        /// <summary>Adds the module on the page and returns its new ModuleID.</summary>
        public static int AddModule(int pageId, int siteId, Guid siteGuid, int moduleDefId, int moduleOrder, string paneName,
            string moduleTitle, string viewRoles, string authorizedEditRoles, string draftEditRoles, string draftApprovalRoles,
            int cacheTime, bool showTitle, bool availableForMyPage, bool allowMultipleInstancesOnMyPage, string icon,
            int createdByUserId, DateTime createdDate, Guid guid, Guid featureGuid, bool hideFromAuthenticated,
            bool hideFromUnauthenticated, string headElement, int publishMode)
        {
            // The column names and values pair up by position, so a new column must go at the same
            // index in both arrays. PortalStore.Insert names each parameter ":" plus its column.
            // The three Guids are stored as their string form. The returned ModuleID is the
            // last_insert_rowid the insert reports.
            return PortalStore.Insert("mp_Modules",
                new[] { "PageID", "SiteID", "SiteGuid", "ModuleDefID", "ModuleOrder", "PaneName", "ModuleTitle", "ViewRoles",
                    "AuthorizedEditRoles", "DraftEditRoles", "DraftApprovalRoles", "CacheTime", "ShowTitle", "AvailableForMyPage",
                    "AllowMultipleInstancesOnMyPage", "Icon", "CreatedByUserID", "CreatedDate", "Guid", "FeatureGuid", "HideFromAuth",
                    "HideFromUnAuth", "HeadElement", "PublishMode" },
                new object[] { pageId, siteId, siteGuid.ToString(), moduleDefId, moduleOrder, paneName, moduleTitle, viewRoles,
                    authorizedEditRoles, draftEditRoles, draftApprovalRoles, cacheTime, showTitle, availableForMyPage,
                    allowMultipleInstancesOnMyPage, icon, createdByUserId, createdDate, guid.ToString(), featureGuid.ToString(),
                    hideFromAuthenticated, hideFromUnauthenticated, headElement, publishMode });
        }
    }
}
